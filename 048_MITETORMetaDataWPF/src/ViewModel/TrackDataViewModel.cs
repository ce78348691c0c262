/*
 * Links one track's TrackData to a set of revocable property view models and switches them between
 * the track's original values and matched or edited values. Switching is driven by a two-choice
 * match/status control. It observes a per-track update notification, which is queued to MainThread
 * and then copies TrackData properties by reflection. When the user toggles to Original, the
 * current values are saved into LastValues; toggling back restores them. Deselecting the track,
 * editing an unselected matched track, or toggling posts a change notification whose type
 * summarizes the edits. ViewDidClose unhooks every subscription.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Threading;
using MITETOR.StringResources;
using MITETORMetaDataLib;
using MITETOR.Utils.Client.Abstract;
using MITETOR.Utils.Client.NotificationCenter;
using MITETOR.Utils.Client.NotificationCenter.Interfaces;
using MITETOR.MetaDataWPF.Data;
using MITETOR.MetaDataWPF.ViewModel.Interfaces;

namespace MITETOR.MetaDataWPF.ViewModel
{
    public class TrackDataViewModel : ViewModelBase, ITrackDataViewModel, INotifier, IObserver
    {
        #region Fields

        private INotificationCenter _notificationCenter;
        private IMatchAndStatusView _matchControl;
        private bool _isSelected;
        private bool _showOriginal;

        #endregion

        #region Properties

        private TrackData TrackData { get; set; }
        /// <summary>
        /// Keys must match public property names on TrackData, which are read by reflection. The
        /// bindable getters also index it by fixed names such as "Title".
        /// </summary>
        private IDictionary<string, IRevocablePropertyViewModel> RevocableProperties { get; set; }
        private IList<string> PropertiesWithNewValue { get; set; }
        private IViewModelFactory ViewModelFactory { get; set; }
        /// <summary>
        /// Filled with the values of the first update that is not marked new, once per key. Showing
        /// Original puts these back into the view models.
        /// </summary>
        private IDictionary<string, Object> OriginalValues { get; set; }
        /// <summary>
        /// The snapshot taken when switching to Original, put back when switching away.
        /// </summary>
        private IDictionary<string, Object> LastValues { get; set; }
        /// <summary>
        /// Ensures TrackDataWillBeShown is posted at most once for this instance.
        /// </summary>
        private bool ShownNotificationSent { get; set; }

        #endregion

        #region Constructors

        public TrackDataViewModel(IViewModelFactory viewModelFactory, TrackData trackData, IDictionary<string, IRevocablePropertyViewModel> revocableProperties, INotificationCenter notificationCenter, bool startNonEditable)
        {
            OriginalValues = new Dictionary<string, Object>();
            LastValues = new Dictionary<string, Object>();
            PropertiesWithNewValue = new List<string>();

            ViewModelFactory     = viewModelFactory;
            TrackData            = trackData;
            RevocableProperties  = revocableProperties;
            // The setter registers the observer, and that reads TrackData.Id, so TrackData must
            // already be assigned here.
            NotificationCenter   = notificationCenter;
            IsSelected           = false;
            // If startNonEditable is false the field is already false, so the setter returns
            // early. If true, every property is forced non-editable; OriginalValues is still
            // empty, so no values are replaced.
            ShowOriginal         = startNonEditable;


            SetRevocablePropertiesInitialState();
        }

        ~TrackDataViewModel()
        {
            // Remove yourself as an observer
            NotificationCenter.StopObserving(this);
        }

        #endregion

        #region Notification Center Handling

        public INotificationCenter NotificationCenter
        {
            get
            {
                return MITETOR.Utils.Client.NotificationCenter.NotificationCenter.SafeGet(_notificationCenter);
            }
            set
            {
                MITETOR.Utils.Client.NotificationCenter.NotificationCenter.SafeSet(ref _notificationCenter, value);

                // Every assignment registers this instance again for this track's update
                // notification.
                RegisterAsObserver();
            }
        }

        public string NotifierId { get { return "MITETOR.MetaDataWPF.ViewModel.TrackDataViewModel"; } }
        public string ObserverId { get { return NotifierId; } }

        private void RegisterAsObserver()
        {
            // Adding the track Id to the name limits the subscription to this track. The handler
            // checks TrackDataID in the payload as well.
            var trackPropertiesDidUpdateNotification = String.Format("{0}.{1}", "MITETOR.MetaDataWPF.TrackDataDidUpdateProperties", TrackData.Id);
            NotificationCenter.Observe(this, trackPropertiesDidUpdateNotification, null, (name, sender, data) =>
                                                                                             {
                                                                                                 var id = data["TrackDataID"] as string;
                                                                                                 var areNewValues = Convert.ToBoolean(data["IsNewValue"]);

                                                                                                 if (id != TrackData.Id)
                                                                                                 {
                                                                                                     return;
                                                                                                 }

                                                                                                 // The update is queued to MainThread at Normal
                                                                                                 // priority, so it runs later on that dispatcher
                                                                                                 // rather than on the posting thread.
                                                                                                 MainThread.BeginInvoke(DispatcherPriority.Normal, (Action)(() => TrackPropertiesWereUpdated(areNewValues)));
                                                                                             });
        }

        /// <summary>
        /// Called from the bindable getters, so the notice goes out when the view first reads a
        /// property.
        /// </summary>
        private void PostTrackWillBeShownNotification()
        {
            if (ShownNotificationSent)
            {
                return;
            }

            var data = new Dictionary<string, Object>();
            data["TrackDataID"] = TrackData.Id;
            NotificationCenter.Post(this, "MITETOR.MetaDataWPF.TrackDataWillBeShown", data);

            ShownNotificationSent = true;
        }

        private void PostTrackDataHasChangedNotification(bool postNow)
        {
            // While Original is shown the type is None. Otherwise it is All, downgraded to Some if
            // any property shows its revoke button. Example: with seven properties and one edited,
            // the type is Some; with none edited, All.
            NOSMDTrackPropertiesChangeType propertiesChangeType = NOSMDTrackPropertiesChangeType.kTPCT_None;

            if (!ShowOriginal)
            {
                propertiesChangeType = NOSMDTrackPropertiesChangeType.kTPCT_AllPropertiesChanged;
                PerformOperationOnAllRevocableProperties((propertyName, revocableProperty) =>
                                                             {
                                                                 if (revocableProperty.RevokeVisibility == Visibility.Visible)
                                                                 {
                                                                     propertiesChangeType = NOSMDTrackPropertiesChangeType.kTPCT_SomePropertiesChanged;
                                                                 }
                                                             });
            }

            var data = new Dictionary<string, Object>();
            data["TrackDataID"]                   = TrackId;
            data["TrackPropertiesChangeType"] = propertiesChangeType;
            // postNow is true only from ViewDidClose.
            NotificationCenter.Post(this, "MITETOR.MetaDataWPF.TrackDataDidUpdateProperties", data, postNow);
        }

        #endregion

        #region ViewDidClose Handling

        public override void ViewDidClose()
        {
            base.ViewDidClose();

            // A track still selected at close never gets the post that deselection sends, so a
            // matched one is posted here immediately.
            if (IsSelected && MatchControl.MatchVisibility == Visibility.Visible)
            {
                PostTrackDataHasChangedNotification(true);
            }

            NotificationCenter.StopObserving(this);

            if (_matchControl != null)
            {
                // The null check skips the MatchControl getter, so no control is created just to
                // unsubscribe from it.
                _matchControl.MatchSelectionDidChange -= MatchSelectionChanged;
            }

            PerformOperationOnAllRevocableProperties((propertyName, revocableProperty) =>
                                                         {
                                                             var revocablePropertyControl = revocableProperty as IRevocablePropertyControlViewModel;
                                                             if (revocablePropertyControl != null)
                                                             {
                                                                 revocablePropertyControl.PropertyValueChanged -= PostPropertiesHaveChangedNotificationIfApplicable;
                                                             }
                                                         });
        }

        #endregion

        #region Selected Track actions
        
        public void ShowMatchList()
        {
            // Leaving Original only when matches have not all arrived.
            if (!AllMatchesWereReceived)
            {
                ShowOriginal = false;
            }
            
            MatchControl.SwitchToMatchList();
            
            Refresh("MatchControl");
        }

        public void Refresh(String propertyName)
        {
            OnPropertyChanged(propertyName);
        }

        public bool IsSelected
        {
            get
            {
                return _isSelected;
            }
            set
            {
                if (_isSelected == value)
                {
                    return;
                }

                // Only a true-to-false change posts, and it posts before the flag flips.
                if (_isSelected && !value)
                {
                    PostTrackDataHasChangedNotification(false);
                }

                _isSelected = value;

                PerformOperationOnAllRevocableProperties((propertyName, revocableProperty) =>
                                                             {
                                                                 // Editability follows selection. ShowOriginal's
                                                                 // ForceNonEditable is a separate flag on the same
                                                                 // view models.
                                                                 revocableProperty.IsEditable = IsSelected;
                                                             });
            }
        }

        #endregion

        #region Bindable Properties

        /// <summary>
        /// Each read posts TrackDataWillBeShown once and refreshes the view model first. A name
        /// missing from RevocableProperties fails the dictionary lookup.
        /// </summary>
        public IRevocablePropertyViewModel Track          { get { return FetchAndPrepareViewModel("Track");} }
        public IRevocablePropertyViewModel Title          { get { return FetchAndPrepareViewModel("Title");} }
        public IRevocablePropertyViewModel Artist         { get { return FetchAndPrepareViewModel("Artist");} }
        public IRevocablePropertyViewModel Album          { get { return FetchAndPrepareViewModel("Album");} }
        public IRevocablePropertyViewModel Genre          { get { return FetchAndPrepareViewModel("Genre");} }
        public IRevocablePropertyViewModel Year           { get { return FetchAndPrepareViewModel("Year");} }
        public IRevocablePropertyViewModel AlbumArt       { get { return FetchAndPrepareViewModel("AlbumArt");} }
        public String                      TrackId        { get { return TrackData.Id;} }

        public IMatchAndStatusView MatchControl
        {
            get
            {
                if (_matchControl == null)
                {
                    // The same two strings are compared against in MatchSelectionChanged, and
                    // Match is the initial choice.
                    _matchControl = ViewModelFactory.CreateMatchAndStatusViewModel(new string[] { Strings.IDS_GETMETADATA_ORIGINAL, Strings.IDS_GETMETADATA_MATCH }, Strings.IDS_GETMETADATA_MATCH);
                    _matchControl.MatchSelectionDidChange += MatchSelectionChanged;
                }

                return _matchControl;
            }
        }

        public String Status
        {
            get
            {
                return MatchControl.Status;
            }
            set
            {
                if (MatchControl.Status == value)
                {
                    return;
                }

                MatchControl.Status = value;
                // Raises MatchControl rather than Status, because the status is shown through that
                // control.
                OnPropertyChanged("MatchControl");
            }
        }

        private bool AllMatchesWereReceived
        {
            get
            {
                // Matches count as received once the control shows the Match choice.
                return MatchControl.MatchVisibility == Visibility.Visible;
            }
        }
	
        private bool ShowOriginal
        {
            get
            {
                return _showOriginal;
            }
            set
            {
                //This needed to be added since this value is overriden and we want to keep the old values on the window
                //from getting overridden. 
                if (_showOriginal == value)
                {
                    return;
                }
                _showOriginal = value;

                // Entering Original puts stored originals into Value (properties with no stored
                // original keep their current value) and forces them non-editable. Leaving lifts
                // the force and re-enables editing only on a selected track.
                PerformOperationOnAllRevocableProperties((propertyName, revocableProperty) =>
                                                             {
                                                                                                 if (ShowOriginal && OriginalValues.ContainsKey(propertyName))
                                                                                                 {
                                                                                                     revocableProperty.Value = OriginalValues[propertyName];
                                                                                                 }

                                                                                                 revocableProperty.ForceNonEditable = ShowOriginal;

                                                                                                 if (!ShowOriginal && IsSelected)
                                                                                                 {
                                                                                                     revocableProperty.IsEditable = true;
                                                                                                 }
                                                                                             });
            }
        }

        #endregion

        #region Track Data Update Handling

        private void PostPropertiesHaveChangedNotificationIfApplicable(string obj)
        {
            // Edits on a selected track are posted on deselection instead, and before matches
            // arrive nothing is posted.
            if (IsSelected || !AllMatchesWereReceived)
            {
                return;
            }

            PostTrackDataHasChangedNotification(false);
        }

        /// <summary>
        /// New values first switch the view away from Original. Each property is then read from
        /// TrackData by reflection under its own name. The first update for a property that is not
        /// marked new is stored only in OriginalValues; every later update, and every new one,
        /// becomes the view model's InitialValue. Example: the first not-new Title goes to
        /// OriginalValues and a second one to InitialValue.
        /// </summary>
        private void TrackPropertiesWereUpdated(Boolean areNewValues)
        {
            if (ShowOriginal)
            {
                if (areNewValues)
                {
                    ShowOriginal = false;
                }
            }

            PerformOperationOnAllRevocableProperties((propertyName, revocableProperty) =>
                                                     {
                                                         var newValue = TrackData.GetType().GetProperty(propertyName).GetValue(TrackData, null);

                                                         if (!areNewValues && !OriginalValues.ContainsKey(propertyName))
                                                         {
                                                             OriginalValues[propertyName] = newValue;
                                                         }
                                                         else
                                                         {
                                                             revocableProperty.InitialValue = newValue;
                                                         }

                                                         OnPropertyChanged(propertyName);
                                                     });

            // New values show the match list and stop here. Otherwise the original data is
            // announced as shown.
            if (areNewValues)
            {
                MatchControl.SwitchToMatchList();
                OnPropertyChanged("MatchControl");
                return;
            }

            var data = new Dictionary<string, Object>();
            data["TrackDataID"] = TrackId;
            NotificationCenter.Post(this, "MITETOR.MetaDataWPF.OriginalTrackDataWasShown", data);
        }

        #endregion

        #region CommonMethods

        private void SetRevocablePropertiesInitialState()
        {
            PerformOperationOnAllRevocableProperties((propertyName, revocableProperty) =>
                                                         {
                                                             var revocablePropertyControl = revocableProperty as IRevocablePropertyControlViewModel;
                                                             if (revocablePropertyControl != null)
                                                             {
                                                                 revocablePropertyControl.PropertyValueChanged += PostPropertiesHaveChangedNotificationIfApplicable;
                                                             }
                                                         });
        }

        private void PerformOperationOnAllRevocableProperties(Action<String, IRevocablePropertyViewModel> actionToPerform)
        {
            if (actionToPerform == null)
            {
                return;
            }

            foreach (var propertyName in RevocableProperties.Keys)
            {
                actionToPerform(propertyName, RevocableProperties[propertyName]);
            }
        }

        private IRevocablePropertyViewModel FetchAndPrepareViewModel(String propertyName)
        {
            PostTrackWillBeShownNotification();

            var revocableProperty = RevocableProperties[propertyName];
            revocableProperty.Refresh();

            return revocableProperty;
        }

        private void MatchSelectionChanged(String matchName)
        {
            // A selection matching the current mode is ignored, so repeat clicks do not repack or
            // repost.
            var showOriginal = (matchName == Strings.IDS_GETMETADATA_ORIGINAL);
            if (showOriginal == ShowOriginal)
            {
                return;
            }

            if (showOriginal)
            {
                // Saves the current values before ShowOriginal overwrites them with the originals.
                PackState();
            }
            else
            {
                // Keys saved by a previous PackState are restored; others keep their current value.
                UnpackState();
            }

            // Flipped after the restore; PostTrackDataHasChangedNotification then reads the new
            // mode to choose the change type.
            ShowOriginal = showOriginal;
            PostTrackDataHasChangedNotification(false);
        }

        private void UnpackState()
        {
            PerformOperationOnAllRevocableProperties((propertyName, revocableProperty) =>
                                                         {
                                                             if (LastValues.ContainsKey(propertyName))
                                                             {
                                                                 revocableProperty.Value = LastValues[propertyName];
                                                             }
                                                             OnPropertyChanged(propertyName);
                                                         });
        }

        private void PackState()
        {
            PerformOperationOnAllRevocableProperties((propertyName, revocableProperty) =>
                                                         {
                                                             // Overwrites any earlier snapshot, so only the
                                                             // latest switch to Original is remembered.
                                                             LastValues[propertyName] = revocableProperty.Value;
                                                             OnPropertyChanged(propertyName);
                                                         });
        }

        #endregion
    }
}
