using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Media.Imaging;
using MITETOR.MetaDataWPF.Attributes;
using MITETOR.MetaDataWPF.Data;
using MITETOR.MetaDataWPF.ViewModel.Interfaces;
using MITETOR.Utils.Client.Interface;
using MITETOR.Utils.Client.NotificationCenter.Interfaces;

namespace MITETOR.MetaDataWPF.ViewModel
{
    /// <summary>
    /// The ViewModelFactory is the class that instantiates and connects the ViewModels in the app.
    /// </summary>
    public class ViewModelFactory : IViewModelFactory
    {
        /// <summary>
        /// <see cref="INotificationCenter"/> used by the ViewModelFactory.
        /// </summary>
        private INotificationCenter NotificationCenter { get; set; }

        /// <summary>
        /// Collection of all of the possible values that can be set for a given <see cref="PropertyValuesType"/>.
        /// </summary>
        private IDictionary<PropertyValuesType, IList<string>> PropertyValues { get; set; }

        /// <summary>
        /// Constructor which gets an instance of a <see cref="INotificationCenter"/>.
        /// </summary>
        /// <param name="notificationCenter"></param>
#pragma warning disable 1591
        public ViewModelFactory(INotificationCenter notificationCenter)
#pragma warning restore 1591
        {
            NotificationCenter = notificationCenter;

            // Prepare a default value for all of the possible values that can be set for a given <see cref="PropertyValuesType"/>.
            PropertyValues = new Dictionary<PropertyValuesType, IList<string>>();
            // Every value of the enum gets an empty list up front, so the lookup in
            // CreateRevocablePropertyViewModelsForObject never misses a key, even for a type no
            // Create method has filled yet.
            foreach (PropertyValuesType valuesType in Enum.GetValues(typeof (PropertyValuesType)))
            {
                PropertyValues[valuesType] = new List<string>();
            }
        }

        /// <summary>
        /// Method for showing that there were no matches.
        /// </summary>
        /// <returns></returns>
        public INoMatchViewModel CreateNoMatchViewModel()
        {
            return new NoMatchViewModel();
        }

        /// <summary>
        /// ViewModel for showing data about a disc.
        /// </summary>
        /// <returns></returns>
        public IGetMetaDataViewModel CreateGetMetaDataViewModel(IList<TrackData> tracks, IDictionary<string, string> genres)
        {
            // Genres are replaced on every call, so property view models built afterwards see only
            // the genres passed most recently.
            PropertyValues[PropertyValuesType.Genres] = SortedGenres(genres);
            return new GetMetaDataViewModel(this, tracks, NotificationCenter);
        }

        /// <summary>
        /// Method for creating a view model allowing the user to select one among multiple matches.
        /// </summary>
        /// <returns></returns>
        public IMultiMatchViewModel CreateMultiMatchViewModel(IList<DiscInfo> discInfoList, IDictionary<string, string> genres, IImageResourceProvider imageResourceProvider)
        {
            PropertyValues[PropertyValuesType.Genres] = SortedGenres(genres);
            return new MultiMatchViewModel(this, discInfoList, imageResourceProvider);
        }

        /// <summary>
        /// Method for editing meta data.
        /// </summary>
        /// <returns></returns>
        public IEditMetaDataViewModel CreateEditMetaDataViewModel(DiscInfo discInfo, IDictionary<string, string> genres, IList<string> ensembleTypes, IDictionary<string, IList<string>> instruments)
        {
            // These lists must be stored before EditMetaDataViewModel is constructed, because any
            // revocable property view models it requests read PropertyValues at creation time.
            PropertyValues[PropertyValuesType.Genres] = SortedGenres(genres);
            var sortedEnsembleTypes = ensembleTypes.ToList();
            sortedEnsembleTypes.Sort();
            PropertyValues[PropertyValuesType.EnsembleTypes] = sortedEnsembleTypes;
            // The instrument type keys are stored in dictionary order and, despite the variable
            // name, are never sorted, unlike the genres and ensemble types.
            var sortedInstrumentTypes = instruments.Keys.ToList();
            PropertyValues[PropertyValuesType.InstrumentTypes] = sortedInstrumentTypes;
            return new EditMetaDataViewModel(this, discInfo, instruments);
        }

        /// <summary>
        /// Method for editing meta data.
        /// </summary>
        /// <returns></returns>
        public IEditSongViewModel CreateEditSongViewModel(IList<TrackData> tracks, IDictionary<string, string> genres)
        {
            PropertyValues[PropertyValuesType.Genres] = SortedGenres(genres);
            return new EditSongViewModel(this, tracks);
        }

        /// <summary>
        /// Factory method for creating a <see cref="TrackDataViewModel"/>
        /// </summary>
        /// <returns></returns>
        public ITrackDataViewModel CreateTrackDataViewModel(TrackData trackData, bool startNonEditable)
        {
            return new TrackDataViewModel(this, trackData, CreateRevocablePropertyViewModelsForTrackData(trackData), NotificationCenter, startNonEditable);
        }

        /// <summary>
        /// Factory method for creating a <see cref="DiscInfoViewModel"/>
        /// </summary>
        /// <returns></returns>
        public IDiscInfoViewModel CreateDiscInfoViewModel(DiscInfo discInfo)
        {
            IDictionary<string, IRevocablePropertyViewModel> revocablePropertyViewModels = new Dictionary<string, IRevocablePropertyViewModel>();
            revocablePropertyViewModels = CreateRevocablePropertyViewModelsForDiscInfo(discInfo);
            return new DiscInfoViewModel(this, discInfo, revocablePropertyViewModels);
        }

        /// <summary>
        /// Factory method for creating a <see cref="AdvancedInfoViewModel"/>
        /// </summary>
        /// <returns></returns>
        public IAdvancedInfoViewModel CreateAdvancedInfoViewModel(DiscInfo discInfo, IDictionary<string, IList<string>> instruments)
        {
            IDictionary<string, IRevocablePropertyViewModel> revocablePropertyViewModels =
                new Dictionary<string, IRevocablePropertyViewModel>();

            IDictionary<string, IDictionary<string, IRevocablePropertyViewModel>> trackRevocablePropertyViewModels =
                new Dictionary<string, IDictionary<string, IRevocablePropertyViewModel>>();

            // Track entries are keyed by track Id, so two tracks sharing an Id leave only the last
            // one's view models.
            revocablePropertyViewModels = CreateRevocablePropertyViewModelsForAdvancedDiscInfo(discInfo.AdvancedDiscInfo);

            foreach (TrackData trackData in discInfo.Tracks)
            {
                // Each track's advanced data gets its own set of view models, separate from the
                // disc-level set built above.
                trackRevocablePropertyViewModels[trackData.Id] = CreateRevocablePropertyViewModelsForAdvancedTrackData(trackData.AdvancedTrackData);
            }
            return new AdvancedInfoViewModel(discInfo, instruments, revocablePropertyViewModels, trackRevocablePropertyViewModels);
        }

        /// <summary>
        /// Factory method for creating a <see cref="MessageViewModel"/>
        /// </summary>
        /// <returns></returns>
        public IMessageViewModel CreateMessageViewModel(bool useYesNoButton, string message, string title)
        {
            return new MessageViewModel(useYesNoButton, message, title);
        }

        /// <summary>
        /// Creates the CreateAlbumArtViewModel using the specified parameters.
        /// </summary>
        /// <param name="initialValue">The initial value.</param>
        /// <param name="albumArtPropertyOwner">The album art property owner.</param>
        /// <returns></returns>
        public IAlbumArtViewModel CreateAlbumArtViewModel(BitmapFrame initialValue, object albumArtPropertyOwner)
        {
            // The property name is fixed as "AlbumArt" here, while the reflection path uses the
            // real property name.
            return new AlbumArtViewModel("AlbumArt", initialValue, albumArtPropertyOwner);
        }

        /// <summary>
        /// Creates the match and status ViewModel.
        /// </summary>
        /// <param name="matches">The matches.</param>
        /// <param name="initialMatch">The initial match.</param>
        /// <returns></returns>
        public IMatchAndStatusView CreateMatchAndStatusViewModel(IList<string> matches, string initialMatch)
        {
            return new MatchAndStatusViewModel(matches, initialMatch);
        }

        /// <summary>
        /// Creates a collection of <see cref="IRevocablePropertyViewModel"/>s for each <see cref="IsRevocableProperty"/> property on discInfo
        /// </summary>
        /// <param name="discInfo"></param>
        /// <returns></returns>
        public IDictionary<string, IRevocablePropertyViewModel> CreateRevocablePropertyViewModelsForDiscInfo(DiscInfo discInfo)
        {
            return CreateRevocablePropertyViewModelsForObject(discInfo);
        }

        /// <summary>
        /// Creates a collection of <see cref="IRevocablePropertyViewModel"/>s for each <see cref="IsRevocableProperty"/> property on trackData
        /// </summary>
        /// <param name="trackData"></param>
        /// <returns></returns>
        public IDictionary<string, IRevocablePropertyViewModel> CreateRevocablePropertyViewModelsForTrackData(TrackData trackData)
        {
            return CreateRevocablePropertyViewModelsForObject(trackData);
        }

        /// <summary>
        /// Creates a collection of <see cref="IRevocablePropertyViewModel"/>s for each <see cref="IsRevocableProperty"/> property on advancedDiscInfo
        /// </summary>
        /// <param name="advancedDiscInfo"></param>
        /// <returns></returns>
        public IDictionary<string, IRevocablePropertyViewModel> CreateRevocablePropertyViewModelsForAdvancedDiscInfo(AdvancedDiscInfo advancedDiscInfo)
        {
            return CreateRevocablePropertyViewModelsForObject(advancedDiscInfo);
        }

        /// <summary>
        /// Creates a collection of <see cref="IRevocablePropertyViewModel"/>s for each <see cref="IsRevocableProperty"/> property on advancedTrackData
        /// </summary>
        /// <param name="advancedTrackData"></param>
        /// <returns></returns>
        public IDictionary<string, IRevocablePropertyViewModel> CreateRevocablePropertyViewModelsForAdvancedTrackData(AdvancedTrackData advancedTrackData)
        {
            return CreateRevocablePropertyViewModelsForObject(advancedTrackData);
        }

        /// <summary>
        /// Creates a collection of <see cref="IRevocablePropertyViewModel"/>s for each <see cref="IsRevocableProperty"/> property on obj
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        private IDictionary<string, IRevocablePropertyViewModel> CreateRevocablePropertyViewModelsForObject(Object obj)
        {
            var revocablePropertyViewModels = new Dictionary<string, IRevocablePropertyViewModel>();

            // Only public instance properties are scanned, since GetProperties is called without
            // binding flags.
            PropertyInfo[] properties = obj.GetType().GetProperties();
            object[] attributes;
            IList<string> targetValues;

            foreach (var property in properties)
            {
                // Inherited attributes are ignored because false is passed, so an attribute
                // declared on a base class property that is overridden here is not found.
                attributes = property.GetCustomAttributes(false);
                foreach (var attribute in attributes)
                {
                    // Any attribute that is an IsRevocableProperty, including subclasses, produces
                    // an entry keyed by property name; a second matching attribute on the same
                    // property overwrites the first.
                    if (attribute is IsRevocableProperty)
                    {
                        // The list is reset for each attribute so values from a previous property
                        // never carry over to a plain revocable property.
                        targetValues = null;
                        if (attribute is IsRevocablePropertyControlRevocableProperty)
                        {
                            targetValues = PropertyValues[(attribute as IsRevocablePropertyControlRevocableProperty).HasPropertyValuesType];
                        }
                        // The view model receives the property's current value as its initial
                        // value and the owning object, so edits can be written back to it.
                        var viewModel = CreateRevocablePropertyViewModel(attribute as IsRevocableProperty, property.Name, property.GetValue(obj, null), obj, targetValues);
                        revocablePropertyViewModels[property.Name] = viewModel;
                    }
                }
            }
            return revocablePropertyViewModels;
        }

        /// <summary>
        /// Creates a <see cref="IRevocablePropertyViewModel"/> based on the specified attribute.
        /// </summary>
        /// <param name="attribute"></param>
        /// <param name="propertyName"></param>
        /// <param name="initialValue"></param>
        /// <param name="propertyOwner"></param>
        /// <param name="propertyValues"></param>
        /// <returns></returns>
        private IRevocablePropertyViewModel CreateRevocablePropertyViewModel(IsRevocableProperty attribute, string propertyName, object initialValue, object propertyOwner, IList<string> propertyValues)
        {
            // Attributes that are neither a control nor album art kind produce null, and that null
            // is still stored in the dictionary under the property name.
            if (attribute is IsRevocablePropertyControlRevocableProperty)
            {
                // A non-string initial value becomes null through the as cast rather than
                // throwing.
                var viewModel = CreateRevocablePropertyControlViewModel(propertyName, initialValue as string, propertyOwner);
                (viewModel as IRevocablePropertyControlViewModel).PossibleValues = propertyValues;
                return viewModel;
            }
            else if (attribute is IsAlbumArtRevocableProperty)
            {
                // A value that is not a BitmapFrame is passed on as null.
                return CreateAlbumArtRevocablePropertyViewModel(propertyName, initialValue as BitmapFrame, propertyOwner);
            }
            return null;
        }

        /// <summary>
        /// Creates a <see cref="AlbumArtViewModel"/> for the specified parameters
        /// </summary>
        /// <param name="propertyName"></param>
        /// <param name="initialValue"></param>
        /// <param name="propertyOwner"></param>
        /// <returns></returns>
        private IRevocablePropertyViewModel CreateAlbumArtRevocablePropertyViewModel(string propertyName, BitmapFrame initialValue, object propertyOwner)
        {
            return new AlbumArtViewModel(propertyName, initialValue, propertyOwner);
        }

        /// <summary>
        /// Creates a <see cref="RevocablePropertyControlViewModel"/> for the specified parameters
        /// </summary>
        /// <param name="propertyName"></param>
        /// <param name="initialValue"></param>
        /// <param name="propertyOwner"></param>
        /// <returns></returns>
        private IRevocablePropertyViewModel CreateRevocablePropertyControlViewModel(string propertyName, string initialValue, object propertyOwner)
        {
            return new RevocablePropertyControlViewModel(propertyName, initialValue, propertyOwner);
        }

        /// <summary>
        /// Gets the list of sorted genres.
        /// </summary>
        /// <param name="genres">The genres.</param>
        /// <returns></returns>
        private IList<string> SortedGenres(IDictionary<string, string> genres)
        {
            // Only the dictionary values are kept, sorted by the default string comparer, so
            // duplicate display names stay in the list and the keys are dropped.
            var sortedGenres = genres.Values.ToList();
            sortedGenres.Sort();
            return sortedGenres;
        }
    }
}
