/*
 * Exposes disc-level and per-track metadata fields as revocable property view models, taken from
 * two dictionaries supplied by the caller. Disc properties are looked up by field name. Track
 * properties first find the track at SelectedTrackIndex in DiscInfo.Tracks, then look up that
 * track's Id and the field name. Changing the selection raises notifications for every track
 * property so that bindings fetch them again. Each read of a PerformerInstrument entry rebuilds
 * its choice list from InstrumentMap for the current instrument type. A type change, picked up by
 * handlers attached in the constructor, clears the instrument on the next read.
 */
using MITETOR.MetaDataWPF.Data;
using MITETOR.MetaDataWPF.ViewModel.Interfaces;
using MITETOR.Utils.Client.Abstract;
using System;
using System.Collections.Generic;
using System.Linq;

namespace MITETOR.MetaDataWPF.ViewModel
{
    public class AdvancedInfoViewModel : ViewModelBase, IAdvancedInfoViewModel
    {
        #region Properties

        /// <summary>
        /// Width given to control-type track properties on every fetch; disc properties get no
        /// width here.
        /// </summary>
        private const short REVOCABLE_PROPERTY_BASIC_WIDTH = 569;
        private int _selectedTrackIndex;
        private DiscInfo DiscInfo { get; set; }
        private IViewModelFactory ViewModelFactory { get; set; }

        private IDictionary<String, IRevocablePropertyViewModel> AdvancedDiscInfoRevocableProperties { get; set; }
        /// <summary>
        /// The outer key is TrackData.Id and the inner key is the field name; every track and field
        /// read by the getters must be present, or the dictionary indexer throws.
        /// </summary>
        private IDictionary<String, IDictionary<String, IRevocablePropertyViewModel>> AdvancedTrackDataRevocableProperties { get; set; }

        /// <summary>
        /// Maps an instrument type to the instruments that belong to it; it supplies the
        /// PerformerInstrument choice list.
        /// </summary>
        private IDictionary<String, IList<String>> InstrumentMap { get; set; }
        /// <summary>
        /// Both flags are set by the PropertyValueChanged handlers and cleared by the next
        /// UpdatePerformerInstrument of the matching kind, so a type change clears the instrument
        /// once.
        /// </summary>
        private Boolean DiscInstrumentTypeHasChanged { get; set; }
        private Boolean TrackInstrumentTypeHasChanged { get; set; }

        #endregion

        #region Constructors

        /// <summary>
        /// The disc dictionary and every track dictionary must contain "PerformerInstrumentType",
        /// because InitializeViewModels indexes it directly.
        /// </summary>
        public AdvancedInfoViewModel(DiscInfo discInfo, IDictionary<String, IList<String>> instruments, IDictionary<String, IRevocablePropertyViewModel> advancedDiscInfoRevocableProperties, IDictionary<String, IDictionary<String, IRevocablePropertyViewModel>> advancedTrackDataRevocableProperties)
        {
            DiscInfo = discInfo;

            AdvancedDiscInfoRevocableProperties = advancedDiscInfoRevocableProperties;
            AdvancedTrackDataRevocableProperties = advancedTrackDataRevocableProperties;

            InstrumentMap = instruments;
            DiscInstrumentTypeHasChanged = false;
            TrackInstrumentTypeHasChanged = false;
            // The first track is selected, so track getters need DiscInfo.Tracks to hold at least
            // one entry.
            _selectedTrackIndex = 0;

            InitializeViewModels();
        }

        #endregion

        #region IAdvancedInfoViewModel

        public IList<String> EnsembleTypes { get; private set; }
        /// <summary>
        /// Each getter looks the entry up again on every read and returns the stored instance,
        /// prepared for the current state.
        /// </summary>
        public IRevocablePropertyViewModel RecordLabel { get { return FetchAndPrepareDiscInfoViewModel("RecordLabel"); } }
        public IRevocablePropertyViewModel Conductor { get { return FetchAndPrepareDiscInfoViewModel("Conductor"); } }
        public IRevocablePropertyViewModel Composer { get { return FetchAndPrepareDiscInfoViewModel("Composer"); } }
        public IRevocablePropertyViewModel YearComposed { get { return FetchAndPrepareDiscInfoViewModel("YearComposed"); } }
        public IRevocablePropertyViewModel Ensemble { get { return FetchAndPrepareDiscInfoViewModel("Ensemble"); } }
        public IRevocablePropertyViewModel EnsembleType { get { return FetchAndPrepareDiscInfoViewModel("EnsembleType"); } }
        public IRevocablePropertyViewModel Performer { get { return FetchAndPrepareDiscInfoViewModel("Performer"); } }
        public IRevocablePropertyViewModel PerformerInstrument { get { return FetchAndPrepareDiscInfoViewModel("PerformerInstrument"); } }

        /// <summary>
        /// Chain after a type change: the handler raises this name, the binding reads it, this
        /// raises PerformerInstrument, and its fetch runs UpdatePerformerInstrument, which consumes
        /// the flag.
        /// </summary>
        public IRevocablePropertyViewModel PerformerInstrumentType
        {
            get
            {
                // We must force the update of the above PerformerInstrument property
                OnPropertyChanged("PerformerInstrument");
                return FetchAndPrepareDiscInfoViewModel("PerformerInstrumentType");
            }
        }

        public IRevocablePropertyViewModel Credits { get { return FetchAndPrepareDiscInfoViewModel("Credits"); } }
        public IRevocablePropertyViewModel Notes { get { return FetchAndPrepareDiscInfoViewModel("Notes"); } }

        public IRevocablePropertyViewModel DiscNo { get { return FetchAndPrepareDiscInfoViewModel("DiscNo"); } }
        public IRevocablePropertyViewModel TotalDiscs { get { return FetchAndPrepareDiscInfoViewModel("TotalDiscs"); } }

        /// <summary>
        /// Same field names as the disc properties, but resolved in the selected track's
        /// dictionary.
        /// </summary>
        public IRevocablePropertyViewModel TrackConductor { get { return FetchAndPrepareTrackDataViewModel("Conductor"); } }
        public IRevocablePropertyViewModel TrackComposer { get { return FetchAndPrepareTrackDataViewModel("Composer"); } }
        public IRevocablePropertyViewModel TrackYearComposed { get { return FetchAndPrepareTrackDataViewModel("YearComposed"); } }
        public IRevocablePropertyViewModel TrackEnsemble { get { return FetchAndPrepareTrackDataViewModel("Ensemble"); } }
        public IRevocablePropertyViewModel TrackEnsembleType { get { return FetchAndPrepareTrackDataViewModel("EnsembleType"); } }
        public IRevocablePropertyViewModel TrackPerformer { get { return FetchAndPrepareTrackDataViewModel("Performer"); } }
        public IRevocablePropertyViewModel TrackPerformerInstrument { get { return FetchAndPrepareTrackDataViewModel("PerformerInstrument"); } }

        public IRevocablePropertyViewModel TrackPerformerInstrumentType
        {
            get
            {
                // We must force the update of the above PerformerInstrument property
                OnPropertyChanged("TrackPerformerInstrument");
                return FetchAndPrepareTrackDataViewModel("PerformerInstrumentType");
            }
        }

        /// <summary>
        /// Not range-checked; the value must be a valid index into DiscInfo.Tracks before any Track
        /// property is read.
        /// </summary>
        public Int32 SelectedTrackIndex
        {
            get { return _selectedTrackIndex; }
            set
            {
                // An unchanged index returns early, so no notifications are raised.
                if (_selectedTrackIndex == value)
                    return;

                _selectedTrackIndex = value;
                OnPropertyChanged("SelectedTrackIndex");

                // Each notification makes the binding fetch again from the new track's dictionary;
                // a name left out would keep showing the previous track's view model.
                OnPropertyChanged("TrackConductor");
                OnPropertyChanged("TrackComposer");
                OnPropertyChanged("TrackYearComposed");
                OnPropertyChanged("TrackEnsemble");
                OnPropertyChanged("TrackEnsembleType");
                OnPropertyChanged("TrackPerformer");
                OnPropertyChanged("TrackPerformerInstrument");
                OnPropertyChanged("TrackPerformerInstrumentType");
            }
        }

        /// <summary>
        /// A new list is built on each read, in DiscInfo.Tracks order, so a list position matches
        /// SelectedTrackIndex.
        /// </summary>
        public IList<String> Tracks
        {
            get
            {
                List<String> list = new List<String>();

                foreach (TrackData trackData in DiscInfo.Tracks)
                {
                    list.Add(trackData.Title);
                }

                return list;
            }
        }

        #endregion

        #region Private methods

        private IRevocablePropertyViewModel FetchAndPrepareDiscInfoViewModel(String propertyName)
        {
            IRevocablePropertyViewModel viewModel = AdvancedDiscInfoRevocableProperties[propertyName];
            return PrepareViewModel(viewModel, propertyName);
        }

        private IRevocablePropertyViewModel FetchAndPrepareTrackDataViewModel(String propertyName)
        {
            // The index is read at call time, so the result follows the current selection.
            TrackData trackData = DiscInfo.Tracks[SelectedTrackIndex];
            IRevocablePropertyViewModel viewModel = AdvancedTrackDataRevocableProperties[trackData.Id][propertyName];

            // Only control view models carry a Width; other kinds are passed through unchanged.
            if (viewModel is IRevocablePropertyControlViewModel)
            {
                (viewModel as IRevocablePropertyControlViewModel).Width = REVOCABLE_PROPERTY_BASIC_WIDTH;
            }

            return PrepareViewModel(viewModel, propertyName);
        }

        /// <summary>
        /// Non-control view models are returned untouched; among control view models only
        /// PerformerInstrument gets extra work.
        /// </summary>
        private IRevocablePropertyViewModel PrepareViewModel(IRevocablePropertyViewModel viewModel, String propertyName)
        {
            if (!(viewModel is IRevocablePropertyControlViewModel))
                return viewModel;

            IRevocablePropertyControlViewModel revocablePropertyControlViewModel = viewModel as IRevocablePropertyControlViewModel;

            if (propertyName == "PerformerInstrument")
            {
                UpdatePerformerInstrument(revocablePropertyControlViewModel);
            }

            return viewModel;
        }

        /// <summary>
        /// The runtime type of PropertyOwner decides whether disc or track state is used; for any
        /// other owner the type stays empty and the flag false, so the list is emptied and the
        /// control disabled.
        /// </summary>
        private void UpdatePerformerInstrument(IRevocablePropertyControlViewModel performerInstrumentViewModel)
        {
            String performerInstrumentType = String.Empty;
            Boolean instrumentTypeHasChanged = false;

            if (performerInstrumentViewModel.PropertyOwner is AdvancedDiscInfo)
            {
                performerInstrumentType = AdvancedDiscInfoRevocableProperties["PerformerInstrumentType"].Value as String;
                instrumentTypeHasChanged = DiscInstrumentTypeHasChanged;
                // Clearing the flag here means a single type change resets the instrument once,
                // not on every later read.
                DiscInstrumentTypeHasChanged = false;
            }
            else if (performerInstrumentViewModel.PropertyOwner is AdvancedTrackData)
            {
                TrackData trackData = DiscInfo.Tracks[SelectedTrackIndex];
                performerInstrumentType = AdvancedTrackDataRevocableProperties[trackData.Id]["PerformerInstrumentType"].Value as String;
                instrumentTypeHasChanged = TrackInstrumentTypeHasChanged;
                TrackInstrumentTypeHasChanged = false;
            }

            // If instrument type has changed, we need to reset performer instrument and its view visibility
            if (instrumentTypeHasChanged)
            {
                // The old instrument may not belong to the new type, so the value is cleared and
                // the revoke button hidden.
                performerInstrumentViewModel.Value = null;
                performerInstrumentViewModel.RevokeVisibility = System.Windows.Visibility.Hidden;
            }

            if (!String.IsNullOrEmpty(performerInstrumentType))
            {
                // Throws if the type is not a key of InstrumentMap. ToList copies, so sorting
                // leaves the map's list as it was; ["Violin","Cello"] becomes ["Cello","Violin"].
                List<String> possibleValues = InstrumentMap[performerInstrumentType].ToList();
                possibleValues.Sort();
                performerInstrumentViewModel.PossibleValues = possibleValues;
                performerInstrumentViewModel.IsEditable = true;
                performerInstrumentViewModel.IsEnabled = true;
            }
            else
            {
                // With no type chosen, the list is empty and the control is disabled but still
                // marked editable.
                performerInstrumentViewModel.PossibleValues = new List<String>();
                performerInstrumentViewModel.IsEditable = true;
                performerInstrumentViewModel.IsEnabled = false;
            }
        }

        /// <summary>
        /// Runs once from the constructor; entries that are not control view models have no
        /// PropertyValueChanged event and are skipped by the null checks.
        /// </summary>
        private void InitializeViewModels()
        {
            IRevocablePropertyControlViewModel diViewModel = AdvancedDiscInfoRevocableProperties["PerformerInstrumentType"] as IRevocablePropertyControlViewModel;
            if (diViewModel != null)
            {
                diViewModel.PropertyValueChanged += (x) =>
                {
                    DiscInstrumentTypeHasChanged = true;
                    OnPropertyChanged("PerformerInstrumentType");
                };
            }

            // All tracks share one TrackInstrumentTypeHasChanged flag, so a change on any track
            // affects the next fetch of any track's instrument.
            foreach (IDictionary<String, IRevocablePropertyViewModel> trackDataViewModels in AdvancedTrackDataRevocableProperties.Values)
            {
                // Indexing throws if a track dictionary lacks "PerformerInstrumentType".
                IRevocablePropertyControlViewModel trackViewModel = trackDataViewModels["PerformerInstrumentType"] as IRevocablePropertyControlViewModel;
                if (trackViewModel != null)
                {
                    trackViewModel.PropertyValueChanged += (x) =>
                    {
                        TrackInstrumentTypeHasChanged = true;
                        OnPropertyChanged("TrackPerformerInstrumentType");
                    };
                }
            }
        }

        #endregion
    }
}
