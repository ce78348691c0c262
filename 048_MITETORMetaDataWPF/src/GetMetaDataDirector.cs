/*
 * Coordinates the get-metadata dialog: it builds the view model from a track dictionary and a
 * genre dictionary, has the view factory create the window, relays the dialog callbacks, and
 * forwards status and track updates to the view model on thread-pool threads. Through the
 * notification center it learns when a track is about to be shown and when its original data was
 * shown. Three id lists make sure original data is handed out once per track and new data once,
 * only after new data was reported and the original data was shown. Handing out original data is
 * deferred until CanStartFillingView becomes true, when queued requests are dispatched to the
 * thread pool.
 */
#region using

using System;
using System.Collections.Generic;
using System.Linq;
using MITETOR.MetaDataWPF.Data;
using MITETOR.MetaDataWPF.Interface;
using MITETOR.MetaDataWPF.View.Interfaces;
using MITETOR.Utils.Client.Abstract;
using MITETOR.Utils.Client.Interface;
using MITETOR.Utils.Client.NotificationCenter;
using MITETOR.Utils.Client.NotificationCenter.Interfaces;
using System.Threading;
using MITETOR.MetaDataWPF.ViewModel;
using MITETOR.MetaDataWPF.ViewModel.Interfaces;

#endregion

namespace MITETOR.MetaDataWPF
{
    // We need to start filling the UI after the dialog will be shown
    // i.e. after ComposeView() returns !
    public class GetMetaDataDirector : BaseDirector<IWindow, IGetMetaDataViewModel>, IGetMetaDataDirector, IViewDirector, INotifier, IObserver
    {
        #region Member Variables

        private ITrackDataFactory TrackDataFactory { get; set; }
        private IGetMetaDataViewModel ViewModel { get; set; }
        private IViewFactory ViewFactory { get; set; }
        private IViewModelFactory ViewModelFactory { get; set; }
        /// <summary>
        /// Ids whose original data was passed to TrackReadyToDisplayOriginalData; added inside the
        /// QueuedOperations lock.
        /// </summary>
        private IList<string> AlreadyShownTracks { get; set; }
        /// <summary>
        /// Ids whose new data was already passed to TrackReadyToDisplayNewData, so it is delivered
        /// at most once per id.
        /// </summary>
        private IList<string> NewPropertiesAlreadyFetched { get; set; }
        /// <summary>
        /// Ids reported through NewPropertiesAreAvailableForTrack; new data is only delivered for
        /// ids listed here.
        /// </summary>
        private IList<string> NewPropertyAvailable { get; set; }

        #endregion

        #region Constructor

        public GetMetaDataDirector(IViewFactory viewFactory, IViewModelFactory viewModelFactory, ITrackDataFactory trackDataFactory,
                                   INotificationCenter notificationCenter)
        {
            TrackDataFactory = trackDataFactory;
            ViewFactory = viewFactory;
            ViewModelFactory = viewModelFactory;
            // Assigning through the property also registers the three observers, so notifications
            // can arrive as soon as construction finishes.
            NotificationCenter = notificationCenter;

            // The setter returns early when the value is unchanged, so assigning false here does
            // not touch QueuedOperations, which is created on the next line.
            CanStartFillingView = false;

            QueuedOperations = new Queue<Action>();

            AlreadyShownTracks = new List<string>();
            NewPropertiesAlreadyFetched = new List<string>();
            NewPropertyAvailable = new List<string>();
        }

        #endregion

        #region INotifier, IObserver Members

        private INotificationCenter _notificationCenter;

        public INotificationCenter NotificationCenter
        {
            get
            {
                return MITETOR.Utils.Client.NotificationCenter.NotificationCenter.SafeGet(_notificationCenter);
            }
            set
            {
                MITETOR.Utils.Client.NotificationCenter.NotificationCenter.SafeSet(ref _notificationCenter, value);
                // Every assignment calls RegisterAsObserver again.
                RegisterAsObserver();
            }
        }

        private static readonly string NOTIFIER_ID = "MITETOR.MetaDataWPF.GetMetaDataDirector";

        public string NotifierId
        {
            get
            {
                return NOTIFIER_ID;
            }
        }

        /// <summary>
        /// Notifier and observer share the one fixed id, which PerformCleanup uses to stop
        /// observing.
        /// </summary>
        public string ObserverId
        {
            get
            {
                return NotifierId;
            }
        }

        private void RegisterAsObserver()
        {
            // Let's try to fetch original track datas when underlying track will be shown
            NotificationCenter.Observe(this, "MITETOR.MetaDataWPF.TrackDataWillBeShown", null,
                                       (name, sender, data) =>
                                       {
                                           var trackDataId = data["TrackDataID"] as string;
                                           TryToFetchOriginalProperties(trackDataId);
                                       });

            // Let's pass new track properties to interested objects
            NotificationCenter.Observe(this, "MITETOR.MetaDataWPF.TrackDataDidUpdateProperties", null,
                                       (name, sender, data) =>
                                       {
                                           var trackDataId = data["TrackDataID"] as string;
                                           // The unboxing cast requires the stored value to be
                                           // exactly this enum type.
                                           var changeType = (MITETORMetaDataLib.NOSMDTrackPropertiesChangeType)data["TrackPropertiesChangeType"];

                                           if (PropertiesForFileHaveChanged != null)
                                           {
                                               PropertiesForFileHaveChanged(trackDataId, changeType);
                                           }
                                       });

            // Let's try, if possible, to fetch new track properties when track original datas were just shown
            NotificationCenter.Observe(this, "MITETOR.MetaDataWPF.OriginalTrackDataWasShown", null,
                                       (name, sender, data) =>
                                       {
                                           var trackDataId = data["TrackDataID"] as string;

                                           // New data is only pushed once the original data was
                                           // shown and new properties were reported; the opposite
                                           // order is handled in
                                           // NewPropertiesAreAvailableForTrack.
                                           if (!NewPropertyAvailable.Contains(trackDataId))
                                           {
                                               return;
                                           }

                                           TryToFetchNewProperties(trackDataId);
                                       });
        }

        #endregion

        #region BaseDirector

        /// <summary>
        /// Observation stops even when no view model was created; the view model callbacks are
        /// cleared so it can no longer call back into the director.
        /// </summary>
        protected override void PerformCleanup()
        {
            NotificationCenter.StopObserving(this);

            if (ViewModel == null)
            {
                return;
            }

            ViewModel.AcceptButtonPressed = null;
            ViewModel.CancelButtonPressed = null;
            ViewModel.DialogWasShown = null;

            ViewModel = null;
        }

        /// <summary>
        /// Blocked because the view model cannot be built without the tracks and genres carried by
        /// the four-argument overload.
        /// </summary>
        public override void ComposeView(bool showModal, System.Windows.Window owner)
        {
            throw new System.NotSupportedException("Please call ComposeView(bool, Window, IDictionary<string, TrackData>, IDictionary<string, string>)");
        }

        #endregion

        /// <summary>
        /// Expects exactly two arguments, the track dictionary then the genre dictionary; a wrong
        /// count or wrong types throw ArgumentException. Track order follows the dictionary's key
        /// enumeration, and the Select index is unused.
        /// </summary>
        protected override IGetMetaDataViewModel CreateViewModel(params object[] args)
        {
            if(args.Count() != 2)
            {
                throw new ArgumentException();
            }

            var files = args[0] as IDictionary<string, TrackData>;
            var genres = args[1] as IDictionary<string, string>;

            if(files == null || genres == null)
            {
                throw new ArgumentException();
            }

            var trackDatas = files.Keys.Select((key, index) => { return files[key]; }).ToList();
            ViewModel = ViewModelFactory.CreateGetMetaDataViewModel(trackDatas, genres);

            // The delegates are copied at this point, so later assignments to the director's
            // action properties do not reach an existing view model.
            ViewModel.AcceptButtonPressed = AcceptButtonPressed;
            ViewModel.CancelButtonPressed = CancelButtonPressed;
            ViewModel.DialogWasShown = DialogWasShown;

            return ViewModel;
        }

        protected override IWindow CreateView(IGetMetaDataViewModel viewModel)
        {
            return ViewFactory.CreateGetMetaDataView(viewModel);
        }

        #region IGetMetaDataDirector Members

        public Action DialogWasShown { get; set; }

        public Action AcceptButtonPressed { get; set; }

        public Action CancelButtonPressed { get; set; }

        public Action<string> TrackReadyToDisplayOriginalData { get; set; }

        public Action<string> TrackReadyToDisplayNewData { get; set; }

        public Action<string, MITETORMetaDataLib.NOSMDTrackPropertiesChangeType> PropertiesForFileHaveChanged { get; set; }

        /// <summary>
        /// When no view model exists, these properties read as false and ignore writes.
        /// </summary>
        public bool ViewEnabled
        {
            get
            {
                if (ViewModel == null)
                {
                    return false;
                }
                return ViewModel.ViewEnabled;
            }
            set
            {
                if (ViewModel == null)
                {
                    return;
                }
                ViewModel.ViewEnabled = value;
            }
        }

        public bool ApplyButtonEnabled
        {
            get
            {
                if (ViewModel == null)
                {
                    return false;
                }
                return ViewModel.AcceptButtonEnabled;
            }
            set
            {
                if (ViewModel == null)
                {
                    return;
                }
                ViewModel.AcceptButtonEnabled = value;

                // Enabling the apply button also shows track matches; disabling it does not hide
                // them.
                if (value)
                {
                    ViewModel.ShowTrackMatches();
                }
            }
        }

        public bool EditingEnabled
        {
            get
            {
                if (ViewModel == null)
                {
                    return false;
                }
                return ViewModel.EditingEnabled;
            }
            set
            {
                if (ViewModel == null)
                {
                    return;
                }
                ViewModel.EditingEnabled = value;
            }
        }

        // Simple multithreading control system
        private bool _canStartFillingView;
        private Queue<Action> QueuedOperations { get; set; }

        /// <summary>
        /// Only a change from false to true drains the queue; setting true again does nothing, and
        /// after a return to false new requests are queued again.
        /// </summary>
        public bool CanStartFillingView
        {
            get
            {
                return _canStartFillingView;
            }
            set
            {
                if(_canStartFillingView == value)
                {
                    return;
                }

                _canStartFillingView = value;

                if (CanStartFillingView)
                {
                    PerformedQueuedOperations();
                }
            }
        }

        public void ComposeView(bool showModal, System.Windows.Window owner, IDictionary<String, TrackData> tracks, IDictionary<string, string> genres)
        {
            // The arguments are packed in the order CreateViewModel checks: tracks, then genres.
            base.ComposeView(showModal, owner, new object[] { tracks, genres });
        }

        public void AddTrack(string id, TrackData data)
        {
            if (ViewModel == null)
            {
                return;
            }

            // The view model is captured before queuing, so the work item still uses it if cleanup
            // clears ViewModel meanwhile.
            var viewModel = ViewModel as GetMetaDataViewModel;
            ThreadPool.QueueUserWorkItem(obj => viewModel.AddTrack(data));
        }

        /// <summary>
        /// The notification name gets the track id appended, e.g. id "42" gives
        /// "MITETOR.MetaDataWPF.TrackDataDidUpdateProperties.42", so it is aimed at observers of
        /// that one track.
        /// </summary>
        public void TrackDidUpdateProperties(string trackId, bool isNewValue)
        {
            var data = new Dictionary<string, object>();
            data["TrackDataID"] = trackId;
            data["IsNewValue"] = isNewValue;

            var specificNotificationName = string.Format("{0}.{1}", "MITETOR.MetaDataWPF.TrackDataDidUpdateProperties", trackId);
            NotificationCenter.Post(this, specificNotificationName, data);
        }

        public void UpdateTrackStatus(string id, string status)
        {
            if (ViewModel == null)
            {
                return;
            }

            var viewModel = ViewModel as GetMetaDataViewModel;
            ThreadPool.QueueUserWorkItem(obj => viewModel.UpdateTrackStatus(id, status));
        }

        public void UpdateGeneralStatus(string status)
        {
            if (ViewModel == null)
            {
                return;
            }

            var viewModel = ViewModel as GetMetaDataViewModel;
            ThreadPool.QueueUserWorkItem(obj => viewModel.Status = status);
        }

        public void NewPropertiesAreAvailableForTrack(string trackId)
        {
            // The id is added without a duplicate check. If the original data was not shown yet,
            // delivery waits for the OriginalTrackDataWasShown notification.
            NewPropertyAvailable.Add(trackId);

            // If track datas were already shown, we can directly pass new track properties
            if (AlreadyShownTracks.Contains(trackId))
            {
                ThreadPool.QueueUserWorkItem(obj => TryToFetchNewProperties(trackId));
            }
        }

        #endregion

        // If operations were queued, let's restore them and run them on worker threads
        private void PerformedQueuedOperations()
        {
            // The lock is held while the whole queue is drained; each dispatched operation takes
            // the same lock, so none of them runs until draining ends.
            lock(QueuedOperations)
            {
                while (QueuedOperations.Count > 0)
                {
                    var operation = QueuedOperations.Dequeue();
                    ThreadPool.QueueUserWorkItem(obj => operation());
                }
            }
        }

        // We don't need to pass new track properties twice
        private void TryToFetchNewProperties(string trackId)
        {
            // All three conditions must hold; with no TrackReadyToDisplayNewData handler nothing
            // is recorded, so a later attempt can still deliver.
            if(NewPropertyAvailable.Contains(trackId) && !NewPropertiesAlreadyFetched.Contains(trackId) && TrackReadyToDisplayNewData != null)
            {
                NewPropertiesAlreadyFetched.Add(trackId);
                TrackReadyToDisplayNewData(trackId);
            }
        }

        // We don't need to pass original track properties twice
        // Queue it if we cannot start filling yet, pass it to interested object when we can
        private void TryToFetchOriginalProperties(string trackId)
        {
            // The handler is checked when the request is made; the operation records the id and
            // calls the handler inside the QueuedOperations lock.
            if(!AlreadyShownTracks.Contains(trackId) && TrackReadyToDisplayOriginalData != null)
            {
                Action operation = () =>
                {
                    lock(QueuedOperations)
                    {
                        AlreadyShownTracks.Add(trackId);
                        TrackReadyToDisplayOriginalData(trackId);
                    }
                };

                if(CanStartFillingView)
                {
                    // When filling is allowed the operation runs at once on the thread that raised
                    // the notification.
                    operation();
                }
                else
                {
                    // Until filling is allowed, requests wait in the queue for
                    // PerformedQueuedOperations.
                    lock(QueuedOperations)
                    {
                        QueuedOperations.Enqueue(operation);
                    }
                }
            }
        }
    }
}
