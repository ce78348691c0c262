using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows.Threading;
using Ellemex.Framework.Toolkit;
using Ellemex.Framework.Burn.ViewModel;
using System.Threading;
using System.Collections.Generic;

namespace Ellemex.Framework.Burn.BurnAPIModel.Actions
{
    /// <summary>
    /// Manages scheduled actions.
    /// </summary>
    internal sealed class MultiActionManager : IDisposable, INotifyPropertyChanged
    {
        #region Fields
        /// <summary>
        /// Queue of WorkItems that can be burnt on any media.
        /// </summary>
        /// <remarks><see cref="P:Queue`1"/></remarks>
        private Queue<WorkItem> _workItems;
        /// <summary>
        /// Queue of WorkItems that must be burnt on identical media.
        /// </summary>
        /// <remarks><see cref="P:Queue`1"/></remarks>
        private Queue<WorkItem> _workItemsMultiBurn;
        /// <summary>
        /// The workitem which is currently being processed or will be processed next
        /// if no thread is running at all.
        /// </summary>
        /// <remarks><see cref="P:EllemexModelCS.Actions.WorkItem"/></remarks>
        private WorkItem _currentWorkItem;

        /// <summary>
        /// Set to None before EjectAndWaitForDisc and reported as the detected media type in the
        /// first WaitForMedia prompt.
        /// </summary>
        private MediaType _currentlyInsertedMediaType;
        /// <summary>
        /// Object to synchronize the access to the work item queues.
        /// </summary>
        /// <remarks><see cref="P:Object"/></remarks>
        private object _syncWorkItemsAccess;

        /// <summary>
        /// Worker thread which is used to schedule the actions.
        /// </summary>
        /// <remarks><see cref="P:Thread"/></remarks>
        private Thread _workItemProcessor;

        /// <summary>
        /// Flag shall indicate that EllemexModelCS wants to shut down and the currently
        /// running scheduling item can be interrupted and break from 
        /// processing workItems.
        /// </summary>
        /// <remarks><see cref="P:System.Boolean"/></remarks>
        private bool _inShutDownMode;
        
        /// <summary>
        /// Flag shall indicate that the currently running BurnContext phase has been
        /// finished and the next work item can be scheduled.
        /// </summary>
        /// <remarks><see cref="P:AutoResetEvent"/></remarks>
        private AutoResetEvent _phaseFinished;

        /// <summary>
        /// The dispatcher of the underlying UI thread.
        /// </summary>
        /// <remarks><see cref="P:Dispatcher"/></remarks>
        private Dispatcher _localDispatcher;

        /// <summary>
        /// Dispose() calls Dispose(true)
        /// </summary>
        /// <remarks><see cref="P:System.Boolean"/></remarks>
        private bool _disposed;

        /// <summary>
        /// Flag to indicate, that the instance is currently disposing.
        /// </summary>
        /// <remarks><see cref="P:System.Boolean"/></remarks>
        private bool _isDisposing;

        /// <summary>
        /// Thread state of the underlying worker thread.
        /// </summary>
        /// <remarks><see cref="P:ThreadState"/></remarks>
        private System.Threading.ThreadState _managerState;

        /// <summary>
        /// The target device the BurnContext was operating on when the Start() method was called. This property
        /// must be used instead of the (potentially modified) BurnContext properties.
        /// </summary>
        /// <remarks><see cref="P:EllemexModelCS.MediaRecorder.OpticalDevice"/></remarks>
        private OpticalDevice _orgiginalTargetdevice;

        /// <summary>
        /// The compilation prior to the Start() method. This property must be used instead of the (potentially modified)
        /// BurnContext properties.
        /// </summary>
        /// <remarks><see cref="P:EllemexModelCS.ImageCreator.ICompilation"/></remarks>
        private ICompilation _orgiginalCompilation;

        private DependencyPropertyDescriptor _mediaWatch;

        private static bool _throwOnInvalidPropertyName = false;

        #endregion Fields

        #region Properties
        /// <summary>
        /// BurnContext to operate on.
        /// </summary>
        /// <remarks><see cref="P:EllemexModelCS.ViewModel.BurnContext"/></remarks>
        public BurnContext BurnContext { get; set; }
        
        /// <summary>
        /// Get/Set ManagerState and notify listeners.
        /// </summary>
        /// <remarks><see cref="P:ThreadState"/></remarks>
        public System.Threading.ThreadState ManagerState
        {
            get { return _managerState; }
            // ProcessWorkItems sets this property from the worker thread, so PropertyChanged can
            // be raised off the UI thread.
            set
            {
                _managerState = value;
                OnPropertyChanged("ManagerState");
            }
        }

        /// <summary>
        /// Gets or sets if the underlying BurnContext instance shall be restarted after
        /// processing the current WorkItemqueue is finished.
        /// </summary>
        public bool RestartAfterFinished { get; set; }

        #endregion Properties
        #region NotifyListeners

        /// <summary>
        /// Changed event of the <see cref="T:System.ComponentModel.INotifyPropertyChanged"/> interface.
        /// </summary>
        /// <remarks><see cref="E:OnPropertyChanged"/></remarks>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Called when a property of a public field has changed. Fires PropertyChanged event to every registered instance.
        /// </summary>
        /// <param name="propertyName">Name of the property that has changed</param>
        /// <remarks><see cref="E:OnPropertyChanged"/></remarks>
        private void OnPropertyChanged(string propertyName)
        {
            // Taking a local copy means a handler removed by another thread between the check and
            // the call cannot cause a null invocation.
            PropertyChangedEventHandler handler = this.PropertyChanged;
            if (handler != null)
            {
                PropertyChangedEventArgs e = new PropertyChangedEventArgs(propertyName);
                handler(this, e);
            }
        }

        /// <summary>
        /// Check, if a public field propertyName exists.
        /// </summary>
        /// <param name="propertyName">The field to check for.</param>
        /// <remarks><see cref="M:VerifyPropertyName"/></remarks>
        [Conditional("DEBUG"),DebuggerStepThrough]
        private void VerifyPropertyName(string propertyName)
        {
            // Verify that the property name matches a real,  
            // public, instance property on this object.
            if (TypeDescriptor.GetProperties(this)[propertyName] == null)
            {
                string msg = "Invalid property name: " + propertyName;
                // With the flag false, an unknown property name is only logged. This check exists
                // only in DEBUG builds.
                if (_throwOnInvalidPropertyName)
                    throw new Exception(msg);
                else
                    Logger.Error("MultiActionManager:VerifyPropertyName", msg);
            }
        }
        #endregion
        #region Constructor

        /// <summary>
        /// Creates a new Instance of MultiActionManager.
        /// </summary>
        /// <remarks><see cref="M:MultiActionManager"/></remarks>
        public MultiActionManager()
        {
            this._managerState = System.Threading.ThreadState.Unstarted;
            this.RestartAfterFinished = false;
            this._syncWorkItemsAccess = new object();
            this._workItems = new Queue<WorkItem>();
            this._workItemsMultiBurn = new Queue<WorkItem>();
            this._phaseFinished = new AutoResetEvent(false);
            // The dispatcher is captured from the constructing thread. Execute marshals all
            // BurnContext access onto that thread, so the instance must be created on the UI
            // thread.
            this._localDispatcher = Dispatcher.CurrentDispatcher;
            
            // This descriptor is used to observe changes of the disc in the target device's drive.
            this._mediaWatch = DependencyPropertyDescriptor.FromProperty(OpticalDevice.CurrentDiscInDriveProperty, typeof(OpticalDevice));
             
        }

        #endregion
        #region Workerthread

        /// <summary>
        /// Workerthread factory method.
        /// </summary>
        /// <returns>New workerthread.</returns>
        /// <remarks><see cref="M:ThreadFactory"/></remarks>
        private Thread ThreadFactory()
        {
            Thread thread = new Thread(this.ProcessWorkItems);
            thread.SetApartmentState(ApartmentState.STA);

            return thread;
        }

        #endregion
        #region Public API
        
        /// <summary>
        /// Starts the underlying worker thread which will in turn start the
        /// processing of all pending WorkItems.
        /// </summary>
        /// <exception cref="T:System.InvalidOperationException">if BurnContext is null</exception>
        /// <remarks><see cref="M:Start"/></remarks>
        public void Start()
        {
            if (this.BurnContext == null)
                throw new InvalidOperationException("BurnContext can not be null!");

            // The values are captured before any work item overwrites TargetDevice and
            // Compilation, and ProcessWorkItems restores them at the end.
            this._orgiginalTargetdevice = this.BurnContext.TargetDevice;
            this._orgiginalCompilation = this.BurnContext.Compilation;
            
            if (this._workItemProcessor == null)
                this._workItemProcessor = this.ThreadFactory();

            this._inShutDownMode = false;
            this._workItemProcessor.Start();
        }

        /// <summary>
        /// Stops the underlying worker thread. Current processing operations are
        /// interrupted and can be restarted by calling Start() again.
        /// </summary>
        /// <remarks><see cref="M:Stop"/></remarks>
        public void Stop()
        {
            // Clearing both queues and setting the event lets a worker blocked in WaitOne wake up
            // and leave the loop. The restore step still runs afterwards.
            this.ManagerState = System.Threading.ThreadState.AbortRequested;
            this._inShutDownMode = true;
            this._mediaWatch.RemoveValueChanged(BurnContext.TargetDevice, MediaChange);
            lock (this._syncWorkItemsAccess)
            {
                this._workItems.Clear();
                this._workItemsMultiBurn.Clear();
            }

            this._phaseFinished.Set();
        }

        /// <summary>
        /// Adds a new WorkItem to the queue.
        /// </summary>
        /// <param name="workItem">WorkItem to add.</param>
        /// <exception cref="T:System.ArgumentNullException">if workItem is null</exception>
        /// <remarks><see cref="M:AddWorkItem"/></remarks>
        public void AddWorkItem(WorkItem workItem)
        {
            if (workItem == null)
                throw new ArgumentNullException("workItem");

            lock (this._syncWorkItemsAccess)
            {
                this._workItems.Enqueue(workItem);
            }
        }

        /// <summary>
        /// Adds a new WorkItem to the queue.
        /// </summary>
        /// <param name="workItem">WorkItem to add.</param>
        /// <exception cref="T:System.ArgumentNullException">if workItem is null</exception>
        /// <remarks><see cref="M:AddWorkItem"/></remarks>
        public void AddWorkItemMultiBurn(WorkItem workItem)
        {
            if (workItem == null)
                throw new ArgumentNullException("workItem");

            lock (this._syncWorkItemsAccess)
            {
                this._workItemsMultiBurn.Enqueue(workItem);
            }
        }
        #endregion
        #region Worker thread
        /// <summary>
        /// This method is being called and run by the worker thread. It looks up the
        /// queue for new work items and decides whether a new work item can be processed
        /// or not. Each item is being processed by calling back to the burn context's public
        /// API.
        /// </summary>
        /// <remarks>
        /// Concurrent invocations of this method or direct access to the underlying
        /// burn context is being restricted - do not try to burn twice - otherwise the
        /// <see cref="T:System.InvalidOperationException"/> is being thrown by the burn context are being thrown.
        /// </remarks>
        /// <remarks><see cref="M:ProcessWorkItems"/></remarks>
        private void ProcessWorkItems()
        {
            // this is being run in a seperate thread
            this.ManagerState = System.Threading.ThreadState.Running;
            // CopyNumber starts at 0 for each run and is raised once per multi-burn pair.
            this.Execute(delegate() { this.BurnContext.CopyNumber = 0; });
            int numberOfWorkItems = 0;
            int numberOfMultiBurnItems = 0;
            lock (this._syncWorkItemsAccess)
            {
                numberOfWorkItems = this._workItems.Count;
                numberOfMultiBurnItems = this._workItemsMultiBurn.Count;
            }

            // Multi-burn items are consumed only in pairs, so a single leftover multi-burn item
            // never keeps the loop alive. The counts are snapshots taken under the lock, and they
            // are re-read at the end of every pass.
            while (!this._inShutDownMode && (numberOfWorkItems != 0 || numberOfMultiBurnItems >= 2))
            {
                bool nextCopy = false;
                lock (this._syncWorkItemsAccess)
                {
                    if (this._workItems.Count > 0)
                    {
                        this._currentWorkItem = this._workItems.Dequeue();
                    }
                    else if (this._workItemsMultiBurn.Count >= 2)
                    {
                        // The pair is moved to the ordinary queue, so the following passes run
                        // both items in order. CopyNumber rises once per pair. For example, six
                        // multi-burn items give three copies, numbered 1, 2 and 3.
                        WorkItem first = this._workItemsMultiBurn.Dequeue();
                        WorkItem second = this._workItemsMultiBurn.Dequeue();
                        // AddWorkItem takes _syncWorkItemsAccess again on the same thread. Monitor
                        // locks are reentrant, so this call does not block.
                        this.AddWorkItem(first);
                        this.AddWorkItem(second);
                        numberOfWorkItems = this._workItems.Count;
                        numberOfMultiBurnItems = this._workItemsMultiBurn.Count;
                        nextCopy = true;
                    }
                    else
                    {
                        // Stop emptied the queues after the loop check, so the last item is not
                        // started again.
                        this._currentWorkItem = null;
                    }
                }

                // The wait and the copy count call onto the UI thread, which may itself be waiting
                // for the lock in Stop or AddWorkItem, so they run after the lock is left.
                if (nextCopy)
                {
                    // Handle waiting for a second medium for multiburn:1. Are we on a reinsert two workitems remain without doing anything.
                    WaitForDiscRecognitionStatus(DiscRecognitionStatus.DiscInDrive);
                    this.Execute(delegate() { this.BurnContext.CopyNumber++; });
                    continue;
                }

                // When no item has been dequeued, the worker sleeps 100 ms and re-reads the
                // counts, so items added by other threads are picked up.
                if (this._currentWorkItem == null)
                {
                    // wait....
                    Thread.Sleep(100);
                    lock (this._syncWorkItemsAccess)
                    {
                        numberOfWorkItems = this._workItems.Count;
                        numberOfMultiBurnItems = this._workItemsMultiBurn.Count;
                    }

                    continue;
                }
                else
                {
                    // there is a work item in the queue
                    if (this._currentWorkItem.TargetDevice == null)
                        throw new InvalidOperationException("Invalid workItem in Queue!");

                    // Execute runs synchronously, so the action has already been started when the
                    // worker reaches WaitOne.
                    this.Execute(delegate()
                                    {
                                        this.BurnContext.Compilation = this._currentWorkItem.Compilation;
                                        this.BurnContext.TargetDevice = this._currentWorkItem.TargetDevice;
                                        // The handler is subscribed once per item and removed
                                        // right after the wait. This keeps exactly one
                                        // subscription active while an item runs.
                                        this.BurnContext.ActionFinished += this.PhaseFinishedHandler;
                                        this.BurnContext.MultiBurnProcessPhase = this._currentWorkItem.Phase;
                                        
                                        // The image compilation is redirected only when the work
                                        // item carries a temporary image file name.
                                        if (!String.IsNullOrEmpty(_currentWorkItem.TemporaryImageCompilationFileName))
                                            ((BurnContext.Compilation as ImageCompilation)).ImageFileName = _currentWorkItem.TemporaryImageCompilationFileName;

                                        try
                                        {
                                            switch (this._currentWorkItem.ActionIdentifier)
                                            {
                                                case WorkItem.ActionId.Burn:
                                                    this.BurnContext.Actions.Burn.Start();
                                                    break;
                                                case WorkItem.ActionId.Erase:
                                                    this.BurnContext.Actions.Erase.Start();
                                                    break;
                                                case WorkItem.ActionId.Eject:
                                                    this.BurnContext.Actions.Eject.Start();
                                                    break;
                                                case WorkItem.ActionId.EjectAndWaitForDisc:
                                                    // Resetting this value makes the first WaitForMedia
                                                    // prompt report that no medium is detected.
                                                    this._currentlyInsertedMediaType = MediaType.MT_NO_DISC;
                                                    this.BurnContext.Actions.Eject.Start();
                                                    break;
                                                default:
                                                    throw new InvalidOperationException("unknown action identifier!");
                                            }
                                        }
                                        catch (Exception e)
                                        {
                                            // These exception kinds end the whole run and record
                                            // HardReadWriteProblem in LastError. Any other
                                            // exception is rethrown through Dispatcher.Invoke onto
                                            // the worker thread. Stop sets _phaseFinished, so the
                                            // WaitOne below returns immediately.
                                            if (e.IsIORelatedException()
                                                || e.IsComException()
                                                || e is InvalidOperationException
                                                || e is ArgumentNullException)
                                            {
                                                Stop();
                                                if (this.BurnContext != null)
                                                {
                                                    this.BurnContext.LastError = new BurnContext.ActionFinishedArgs();
                                                    this.BurnContext.LastError.FinalResult = BurnError.HardReadWriteProblem;
                                                }
                                            }
                                            else
                                                throw;
                                        }
                                    });

                    // wait for the burnvontext to finish. Make this part as the PhaseFinishedHandler event fires once 
                    // a process has been started by the eject action as well.
                    this._phaseFinished.WaitOne();
                    // The handler is removed only after the wait, so a late ActionFinished for
                    // this item cannot release the next item.
                    this.BurnContext.ActionFinished -= this.PhaseFinishedHandler;
                    Thread.Sleep(100);
                    // After a successful erase, the worker waits up to about 10 seconds for the
                    // disc to report an empty session before it takes the next item.
                    if (WorkItem.ActionId.Erase == this._currentWorkItem.ActionIdentifier
                        && this.BurnContext.LastError != null
                        && this.BurnContext.LastError.FinalResult == BurnError.NoError)
                    {
                        WaitForSessionStatus(SessionStatus.EmptyDisc);
                    }

                    lock (this._syncWorkItemsAccess)
                    {
                        numberOfWorkItems = this._workItems.Count;
                        numberOfMultiBurnItems = this._workItemsMultiBurn.Count;
                    }
                }
            }

            // restore target/compilation
            if (!this._isDisposing)
            {
                // Restores the device and compilation captured in Start and signals
                // BurningFinished. This step is skipped when the loop ended because of disposal.
                this.Execute(
                    delegate()
                        {
                            this.BurnContext.TargetDevice = this._orgiginalTargetdevice;
                            this.BurnContext.Compilation = this._orgiginalCompilation;
                            this.BurnContext.CopyNumber = 0;
                            this.BurnContext.MultiBurnProcessPhase = MultiBurnProcessPhase.Undefined;
                            object args = null;
                            this.BurnContext.OnUserInteraction(UserInteractionInputType.EndOfBurning, ref args);
                        }
                    );
            }

            // Clearing the reference makes Start create a new thread for the next run, because a
            // Thread object can be started only once.
            this._workItemProcessor = null;
            this.ManagerState = System.Threading.ThreadState.Stopped;
        }

        /// <summary>
        /// Polls every 500 ms and returns after about 10 seconds even if the status was never
        /// reached. The caller cannot tell a timeout from success.
        /// </summary>
        private void WaitForDiscRecognitionStatus(DiscRecognitionStatus waitFor)
        {
            DateTime begin = DateTime.Now;
            DiscRecognitionStatus discRecognitionStatus = DiscRecognitionStatus.NoInformationAvailable;

            do
            {
                Thread.Sleep(500);
                this.Execute(delegate() { discRecognitionStatus = this.BurnContext.TargetDevice.DiscRecognitionStatus; });
                if (new TimeSpan(DateTime.Now.Ticks - begin.Ticks) > TimeSpan.FromSeconds(10)) return;
            } while (waitFor != discRecognitionStatus);
        }

        private void WaitForSessionStatus(SessionStatus waitFor)
        {
            DateTime begin = DateTime.Now;
            // Starts at Complete, so the loop cannot end before the first read unless Complete
            // itself is awaited. While no disc is in the drive, the last read value is kept.
            SessionStatus currentStatus = SessionStatus.SessionClosedDiscClosed;

            do
            {
                Thread.Sleep(500);
                this.Execute(delegate()
                                 {
                                     if (this.BurnContext.TargetDevice.CurrentDiscInDrive != null)
                                         currentStatus = this.BurnContext.TargetDevice.CurrentDiscInDrive.SessionStatus;
                                 });
                if (new TimeSpan(DateTime.Now.Ticks - begin.Ticks) > TimeSpan.FromSeconds(10)) return;
            } while (waitFor != currentStatus);
        }

        /// <summary>
        /// Executes the passed delegate on the correct thread.
        /// </summary>
        /// <param name="action">Delegate to execute.</param>
        /// <remarks><see cref="M:Execute"/></remarks>
        private void Execute(Action action)
        {
            // On the dispatcher thread the delegate runs inline. From the worker, Invoke blocks
            // until the delegate has completed, so values the delegate writes to captured locals
            // can be read right after the call.
            if (this._localDispatcher.CheckAccess())
            {
                // the current thread is the correct one - invoke the delegate
                action();
            }
            else
            {
                // we are on the wrong thread - invoke the delegate on the right thread synchronously
                this._localDispatcher.Invoke(action);
            }
        }
        #endregion
        #region BurnContext Event Handling
        /// <summary>
        /// Handles the ActionFinished event fired by the BurnContext and notifies the waiting
        /// thread to proceed.
        /// </summary>
        /// <param name="sender">The event sender instance.</param>
        /// <param name="args">The event arguments.</param>
        /// <remarks><see cref="M:PhaseFinishedHandler"/></remarks>
        private void PhaseFinishedHandler(Object sender, BurnContext.ActionFinishedArgs args)
        {
            // For EjectAndWaitForDisc, the end of the eject does not release the worker. Instead
            // the user is prompted and the media watch is registered, and MediaChange sets
            // _phaseFinished once a usable disc is inserted.
            if (this._currentWorkItem.ActionIdentifier == WorkItem.ActionId.EjectAndWaitForDisc)
            {
                // An empty target list, or one holding only Unknown or Invalid, gives nothing to
                // wait for, so the worker is signalled at once.
                if (this._currentWorkItem.TargetMediaTypes.Count == 0
                    || (this._currentWorkItem.TargetMediaTypes.Count == 1 && (this._currentWorkItem.TargetMediaTypes.Contains(MediaType.MT_UNKNOWN) || this._currentWorkItem.TargetMediaTypes.Contains(MediaType.Invalid))))
                {
                    Logger.Error("MultiActionManager.PhaseFinishedHandler", "ActionId.EjectAndWaitForDisc --> no media type specified to wait for!");
                    this._phaseFinished.Set();
                }

                object args2 = new BurnContext.WaitForMediaInfo() { DetectedMediaType = this._currentlyInsertedMediaType, ExpectedMediaTypes = this._currentWorkItem.TargetMediaTypes };
                this.BurnContext.OnUserInteraction(UserInteractionInputType.WaitForMedia, ref args2);
              
                // Watches CurrentDiscInDrive of the target device. The watch is removed in
                // MediaChange once a usable disc arrives, and also in Stop and in
                // ReleaseManagedResources.
                this._mediaWatch.AddValueChanged(BurnContext.TargetDevice, MediaChange);
            }
            else
                this._phaseFinished.Set();
        }

        private void MediaChange(Object sender, EventArgs e)
        {
            if (sender == null)
                throw new ArgumentNullException("sender");

            OpticalDevice dev = this.BurnContext.TargetDevice;
            if (dev != null && dev.CurrentDiscInDrive != null)
            {
                // really something inserted?
                if (this.IsInsertedDiscUsable(dev.CurrentDiscInDrive))
                {
                    object args = null;
                    this.BurnContext.OnUserInteraction(UserInteractionInputType.WaitForMediaDone, ref args);
                    this._mediaWatch.RemoveValueChanged(this.BurnContext.TargetDevice, MediaChange);
                    this._phaseFinished.Set();
                }
                else
                {
                    // A disc that is not usable triggers a new WaitForMedia prompt. Loaded and
                    // mismatch are reported only for a recognized media type.
                    object args = new BurnContext.WaitForMediaInfo() { DetectedMediaType = dev.CurrentDiscInDrive.CurrentMediaType, ExpectedMediaTypes = this._currentWorkItem.TargetMediaTypes };
                    if (MediaType.MT_NO_DISC != dev.CurrentDiscInDrive.CurrentMediaType
                        && MediaType.MT_UNKNOWN != dev.CurrentDiscInDrive.CurrentMediaType
                        && dev.CurrentDiscInDrive.CurrentMediaType != MediaType.Invalid)
                    {
                        this.BurnContext.OnUserInteraction(UserInteractionInputType.WaitForMediaDone, ref args);
                        this.BurnContext.OnUserInteraction(UserInteractionInputType.WrongMediumDetected, ref args);
                    }
                    this.BurnContext.OnUserInteraction(UserInteractionInputType.WaitForMedia, ref args);

                    // Any disc that is present is ejected, so the user can insert another one and
                    // trigger the next change.
                    if (dev.CurrentDiscInDrive.CurrentMediaType != MediaType.MT_NO_DISC)
                        (this.BurnContext.Actions.Eject as EjectAction).DoEject();
                }
            }
        }

        #endregion
        /// <summary>
        /// Checks if a given disc is valid for the current processed work item.
        /// </summary>
        /// <param name="insertedDisc">Currently inserted disc.</param>
        /// <returns>True if disc is the expected one.</returns>
        /// <remarks><see cref="M:IsInsertedDiscUsable"/></remarks>
        private bool IsInsertedDiscUsable(OpticalMedia insertedDisc)
        {
            bool bRet = false;
            if (insertedDisc == null)
                throw new ArgumentNullException("insertedDisc");

            if (insertedDisc.CurrentMediaType == MediaType.MT_NO_DISC
                || insertedDisc.CurrentMediaType == MediaType.MT_UNKNOWN
                || insertedDisc.CurrentMediaType == MediaType.Invalid)
                return(false);

            // The first target entry that is None, Unknown or Invalid ends the search, so any
            // entries after it are never checked.
            foreach (var targetDisc in this._currentWorkItem.TargetMediaTypes)
            {
                // wrong discs
                if (targetDisc == MediaType.MT_NO_DISC
                    || targetDisc == MediaType.MT_UNKNOWN
                    || targetDisc == MediaType.Invalid)
                    break;

                // For an enum with an int underlying type, GetHashCode returns the numeric value,
                // so dividing by 100 yields the hundreds group. For example, 401 / 100 = 4 and 250
                // / 100 = 2.
                int tst = targetDisc.GetHashCode()/100;
                int tdt = insertedDisc.CurrentMediaType.GetHashCode()/100;

                // any CDs
                if (tst == 4)
                {
                    // Target 403 accepts any recognized inserted type. Targets 400, 401 and 402
                    // accept an inserted value in the 100, 200 or 300 group, but not the group's
                    // base value. For example, 401 accepts 201 to 299 but not 200.
                    if ((int)targetDisc == 403)
                    {
                        bRet = true;
                    }else if (((int)targetDisc == 400) && (tdt == 1) && ((int)insertedDisc.CurrentMediaType != 100))
                    {
                        bRet = true;
                    }else if (((int)targetDisc == 401) && (tdt == 2) && ((int)insertedDisc.CurrentMediaType != 200))
                    {
                        bRet = true;
                    }else if (((int)targetDisc == 402) && (tdt == 3) && ((int)insertedDisc.CurrentMediaType != 300))
                    {
                        bRet = true;
                    }
                }
                else if (insertedDisc.CurrentMediaType == targetDisc)
                {
                    // exact disk type match
                    bRet = true;
                }
                if( bRet) break;
            }
            return( bRet);
        }

        #region Dispose Pattern

        /// <summary>
        /// Releases unmanaged resources etc.
        /// </summary>
        /// <remarks><see cref="M:ReleaseUnmanagedResources"/></remarks>
        private static void ReleaseUnmanagedResources()
        {
        }

        /// <summary>
        /// Releases managed resources
        /// </summary>
        /// <remarks><see cref="M:ReleaseManagedResources"/></remarks>
        private void ReleaseManagedResources()
        {
            // Setting the shutdown flags and then the event wakes a waiting worker. _isDisposing
            // makes the worker skip the restore step.
            if(this._workItemProcessor!=null)
            {
                this._inShutDownMode = true;
                this._isDisposing = true;
                this._phaseFinished.Set();
            }
            
            // remove watch
            if (this.BurnContext != null && this.BurnContext.TargetDevice != null)
                this._mediaWatch.RemoveValueChanged(this.BurnContext.TargetDevice, MediaChange);

            this._phaseFinished.Close();
        }

        /// <summary>
        /// Releases all recources.
        /// </summary>
        /// <remarks><see cref="M:System#IDisposable#Dispose"/></remarks>
        public void Dispose()
        {
            Dispose(true);
            // Entfernt diese Instanz von der Finalisierungswarteschlange.
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Releases unmanaged and (optionally) managed resources
        /// </summary>
        /// <param name="disposing">if true, release .NET objects</param>
        /// <remarks><see cref="M:Dispose"/></remarks>
        private void Dispose(bool disposing)
        {
            // _disposed makes any repeated Dispose call a no-op.
            if (!this._disposed)
            {
                if (disposing)
                {
                    ReleaseManagedResources();
                }
                ReleaseUnmanagedResources();
                this._disposed = true;
            }
        }

        #endregion
    }
}
