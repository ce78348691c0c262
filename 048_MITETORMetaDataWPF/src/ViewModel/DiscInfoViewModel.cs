/*
 * Exposes the basic disc fields Album, Artist, Genre and Year from a name-keyed dictionary of
 * revocable property view models, plus an album art view model that is created lazily by the
 * factory. One IsEditable flag is pushed onto every property view model and onto the album art.
 * Value changes from control view models are passed on through DiscInfoPropertyChanged with the
 * string they carry. ViewDidClose removes those subscriptions.
 */
using MITETOR.MetaDataWPF.Data;
using MITETOR.MetaDataWPF.ViewModel.Interfaces;
using MITETOR.Utils.Client.Abstract;
using System;
using System.Collections.Generic;

namespace MITETOR.MetaDataWPF.ViewModel
{
    public class DiscInfoViewModel : ViewModelBase, IDiscInfoViewModel
    {
        #region Properties

        /// <summary>
        /// Width for most fields; Year uses the small width below.
        /// </summary>
        private const short REVOCABLE_PROPERTY_BASIC_WIDTH = 550;
        private const short REVOCABLE_PROPERTY_SMALL_WIDTH = 180;

        private DiscInfo DiscInfo { get; set; }
        private IDictionary<String, IRevocablePropertyViewModel> RevocableProperties { get; set; }
        private IViewModelFactory ViewModelFactory { get; set; }

        private IAlbumArtViewModel _albumArtViewModel;
        private Boolean _isEditable;
        #endregion

        #region Constructors

        public DiscInfoViewModel(IViewModelFactory viewModelFactory, DiscInfo discInfo, IDictionary<String, IRevocablePropertyViewModel> revocableProperties)
        {
            this.ViewModelFactory = viewModelFactory;
            DiscInfo = discInfo;
            RevocableProperties = revocableProperties;
            _isEditable = true;
        }

        #endregion

        #region cleanup code

        /// <summary>
        /// Handlers are attached only by FetchAndPrepareViewModel; removing a handler that was
        /// never added does nothing.
        /// </summary>
        public override void ViewDidClose()
        {
            base.ViewDidClose();
            // unsubscribe from property events
            foreach (var prop in RevocableProperties.Values)
            {
                if (prop is IRevocablePropertyControlViewModel)
                {
                    (prop as IRevocablePropertyControlViewModel).PropertyValueChanged -= DiscInfoViewModel_PropertyValueChanged;
                }
            }
        }

        #endregion
        #region IDiscInfoViewModel

        // used to inform change on this view model properties
        public event Action<String> DiscInfoPropertyChanged;

        /// <summary>
        /// Every read sets IsEditable and, for control view models, the handler and width again.
        /// </summary>
        public IRevocablePropertyViewModel Album { get { return FetchAndPrepareViewModel("Album"); } }
        public IRevocablePropertyViewModel Artist { get { return FetchAndPrepareViewModel("Artist"); } }
        public IRevocablePropertyViewModel Genre { get { return FetchAndPrepareViewModel("Genre"); } }
        public IRevocablePropertyViewModel Year { get { return FetchAndPrepareViewModel("Year", REVOCABLE_PROPERTY_SMALL_WIDTH); } }

        public IRevocablePropertyViewModel AlbumArt
        {
            get
            {
                // Created on first read, with DiscInfo.AlbumArt as the initial value and DiscInfo
                // as the owner; later IsEditable changes are forwarded to it.
                if (_albumArtViewModel == null)
                {
                    _albumArtViewModel = ViewModelFactory.CreateAlbumArtViewModel(DiscInfo.AlbumArt, DiscInfo);
                    _albumArtViewModel.IsEditable = IsEditable;
                }
                return _albumArtViewModel;
            }
        }

        public Boolean IsEditable
        {
            get
            {
                return _isEditable;
            }

            set
            {
                // An unchanged value returns early, so nothing is pushed or notified.
                if (_isEditable == value)
                    return;

                _isEditable = value;

                if (_albumArtViewModel != null)
                    _albumArtViewModel.IsEditable = IsEditable;

                // Reaches every dictionary entry, including ones never fetched.
                SetPropertyViewsEditability(_isEditable);

                OnPropertyChanged("IsEditable");
                OnPropertyChanged("AlbumArt");
                OnPropertyChanged("Album");
                OnPropertyChanged("Artist");
                OnPropertyChanged("Year");
            }
        }

        #endregion

        #region Private methods

        private IRevocablePropertyViewModel FetchAndPrepareViewModel(String propertyName)
        {
            return FetchAndPrepareViewModel(propertyName, REVOCABLE_PROPERTY_BASIC_WIDTH);
        }

        private IRevocablePropertyViewModel FetchAndPrepareViewModel(String propertyName, Int32 width)
        {
            IRevocablePropertyViewModel viewModel = RevocableProperties[propertyName];
            viewModel.IsEditable = IsEditable;

            if (viewModel is IRevocablePropertyControlViewModel)
            {
                (viewModel as IRevocablePropertyControlViewModel).PropertyValueChanged -= DiscInfoViewModel_PropertyValueChanged;
                (viewModel as IRevocablePropertyControlViewModel).PropertyValueChanged += DiscInfoViewModel_PropertyValueChanged;
                (viewModel as IRevocablePropertyControlViewModel).Width = width;
            }

            return viewModel;
        }

        private void DiscInfoViewModel_PropertyValueChanged(String obj)
        {
            // The event is null when nobody has subscribed.
            if (DiscInfoPropertyChanged != null)
                DiscInfoPropertyChanged.Invoke(obj);
        }

        private void SetPropertyViewsEditability(Boolean editability)
        {
            // Skips the loop when no dictionary was supplied.
            if (RevocableProperties != null)
            {
                foreach (IRevocablePropertyViewModel viewModel in RevocableProperties.Values)
                {
                    viewModel.IsEditable = editability;
                }
            }
        }

        #endregion
    }
}
