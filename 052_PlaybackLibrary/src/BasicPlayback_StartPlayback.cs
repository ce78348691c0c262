using System.IO;


#if !debug
namespace PlaybackLibrary
{
    #region Using Directives

    using System;
    using System.Linq;
    using System.Runtime.InteropServices;
    using System.Windows.Forms;
    using System.Windows.Interop;
    using System.Windows.Threading;
    using NMCoFoundationLib;
    using NMPlaybackComponentLib;
    using Ellemex.Framework.Toolkit;
    using Ellemex.Core;

    #endregion

    public class EjectCompletedEventArgs : EventArgs
    {
        public EjectCompletedEventArgs()
        {
        }

        public bool IsSuccessful { get; set; }

        public bool ToBeContinued { get; set; }
    }

    public abstract class BasicPlayback : DisposableObject
    {
        #region Fields (5)

        /// <summary>
        /// The playback dispatcher
        /// </summary>
        private Dispatcher playbackDispatcher;

        /// <summary>
        /// The errorCode
        /// </summary>
        private PlaybackErrorCode errorCode;
        /// <summary>
        /// Determines whether this instance can pause.
        /// </summary>
        private bool canPause;
        /// <summary>
        /// Determines whether this instance can stop.
        /// </summary>
        private bool canStop;


        /// <summary>
        /// The state
        /// </summary>
        private PlaybackState state;

        #endregion Fields

        #region Protected Methods (3)

        /// <summary>
        /// This method should do eject THIS PLAYBACK object.
        /// </summary>
        /// <returns>
        /// must return true if eject is done correctly.
        /// </returns>
        protected abstract bool DoEjectDisc();

        /// <summary>
        /// Determines whether [is media in use or invalid] [the specified URI].
        /// </summary>
        /// <param name="uri">The URI.</param>
        /// <param name="sourceType">Type of the source.</param>
        /// <returns>
        ///   <c>true</c> if [is media in use or invalid] [the specified URI]; otherwise, <c>false</c>.
        /// </returns>
        protected abstract bool IsMediaInUseOrInvalid(Uri uri, MediaDiscType sourceType);

        /// <summary>
        /// Builds the playback.
        /// </summary>
        /// <param name="renderWindowHandle">The render window.</param>
        /// <param name="uri">The URI.</param>
        /// <param name="sourceType">Type of the source.</param>
        /// <param name="startPosition">The start position.</param>
        protected abstract void BuildPlayback(IntPtr renderWindowHandle, Uri uri, MediaDiscType sourceType, double startPosition);

        protected abstract void SetPlaybackUri(Uri uri);

        /// <summary>
        /// Gets the render window.
        /// </summary>
        /// <param name="sourceType">Type of the source.</param>
        /// <param name="old">The old.</param>
        /// <returns></returns>
        internal abstract UserControl GetRenderWindow(MediaDiscType sourceType, out UserControl old);

        #endregion Protected Methods

        #region Properties (12)

        private int BusyCounter { get; set; }

        /// <summary>
        /// Gets the playback dispatcher, this property must be only called once on operation thread. 
        /// or, the OperationThreadID can never be right!!!
        /// you may ask why do not get the diaspacher when instance is created.
        /// I don't know why, but when occurs changes on current thread's ThreadPriority,
        /// the Dispatcher.Run can't work until change the ThreadPriority back to normal.
        /// Maybe it's lib's limitation??????????????????
        /// </summary>
        /// <value>
        /// The playback dispatcher.
        /// </value>
        private Dispatcher PlaybackDispatcher
        {
            get
            {
                if (playbackDispatcher == null)
                {
                    using (var wait = new System.Threading.EventWaitHandle(false, System.Threading.EventResetMode.ManualReset))
                    {
                        var thread = new System.Threading.Thread(() =>
                        {
                            Dispatcher.CurrentDispatcher.Thread.Name = string.Format(System.Globalization.CultureInfo.InvariantCulture, "PlaybackLibrary::Playback is created at {0}.", DateTime.Now.ToString());
                            playbackDispatcher = Dispatcher.CurrentDispatcher;
                            try
                            {
                                if (EvdaZa.Helper.TestEngineHelper.IsStartedByTestEngine)
                                {
                                    Dispatcher.CurrentDispatcher.UnhandledException += playbackDispatcher_UnhandledException;
                                }
                                wait.Set();
                                Dispatcher.Run();
                            }
                            finally
                            {
                                if (EvdaZa.Helper.TestEngineHelper.IsStartedByTestEngine)
                                {
                                    Dispatcher.CurrentDispatcher.UnhandledException -= playbackDispatcher_UnhandledException;
                                }
                            }
                        });
                        thread.IsBackground = true;
                        thread.Start();
                        wait.WaitOne();
                    }
                }

                return playbackDispatcher;
            }

        }

        /// <summary>
        /// Gets the error code.
        /// </summary>
        /// <value>
        /// The error code.
        /// </value>
        public PlaybackErrorCode ErrorCode
        {
            get { return errorCode; }
            protected set
            {
                if (errorCode != value)
                {
                    errorCode = value;
                    if (value != PlaybackErrorCode.Success)
                    {
                        System.Diagnostics.Trace.TraceInformation("An playback error occurs: " + value);
                        var iec = this.InternalErrorCode;
                        if (iec != 0)
                        {
                            System.Diagnostics.Trace.TraceInformation("and its internal error is: " + iec);
                        }
                    }
                    this.BeginReportPropertyChanged("ErrorCode");
                }
            }
        }

        public int InternalErrorCode { get; protected set; }

        /// <summary>
        /// Gets the state.
        /// </summary>
        /// <value>
        /// The state.
        /// </value>
        public PlaybackState PlayState
        {
            get { return state; }
            protected set
            {
                if (state != value)
                {
                    state = value;
                    BeginReportPropertyChanged("PlayState");
                }
            }
        }

        #endregion Properties

        #region Constructors (1)

        /// <summary>
        /// Initializes a new instance of the <see cref="BasicPlayback"/> class.
        /// </summary>
        protected BasicPlayback()
        {
        }

        #endregion Constructors

        #region Events (6)

        /// <summary>
        /// Occurs when a playback is initialized.
        /// </summary>
        public event EventHandler<EventArgs> Initialized;

        /// <summary>
        /// Occurs when the playback is started.
        /// </summary>
        public event EventHandler<EventArgs> Started;


        /// <summary>
        /// Occurs when [terminated].
        /// </summary>
        public event EventHandler<EventArgs> Terminated;

        /// <summary>
        /// Occurs when a EjectDisc() request is handled.
        /// </summary>
        public event EventHandler<EjectCompletedEventArgs> EjectCompleted;

        /// <summary>
        /// Occurs when a playback's user operation is invalidated.
        /// </summary>
        public event EventHandler<EventArgs> UserOperationInvalidated;


        /// <summary>
        /// Occurs when [CPRM license dialog opened].
        /// </summary>
        public event EventHandler<EventArgs> CPRMLicenseDialogOpened;

        #endregion Events

        #region Methods (13)

        /// <summary>
        /// Begins invoking the method on the playback thread.
        /// </summary>
        internal DispatcherOperation Playback_BeginInvoke(Delegate method, params object[] args)
        {
            var dispatcher = PlaybackDispatcher;
            if (dispatcher != null)
            {
                return dispatcher.BeginInvoke(method, args);
            }
            return null;
        }

        /// <summary>
        /// Invokes the method on the playback thread, unless the playback is busy.
        /// </summary>
        internal TResult Playback_Invoke<TResult>(Delegate method, params object[] args)
        {
            if (BusyCounter > 0)
            {
                return default(TResult);
            }
            var dispatcher = PlaybackDispatcher;
            if (dispatcher != null)
            {
                return (TResult)dispatcher.Invoke(method, args);
            }
            return default(TResult);
        }

        /// <summary>
        /// Invokes the method on the playback thread, unless the playback is busy.
        /// </summary>
        internal void Playback_Invoke(Delegate method, params object[] args)
        {
            if (BusyCounter > 0)
            {
                return;
            }
            var dispatcher = PlaybackDispatcher;
            if (dispatcher != null)
            {
                dispatcher.Invoke(method, args);
            }
        }

        /// <summary>
        /// Determines whether the current thread is the playback thread.
        /// </summary>
        internal bool CheckPlaybackAccess()
        {
            return Dispatcher.CurrentDispatcher == playbackDispatcher;
        }

        /// <summary>
        /// Called when [initialized].
        /// </summary>
        protected virtual void OnInitialized()
        {
            if (Initialized != null)
                Initialized(this, EventArgs.Empty);
        }


        /// <summary>
        /// Called when [started].
        /// </summary>
        protected virtual void OnStarted()
        {
            if (Started != null)
                Started(this, EventArgs.Empty);
        }

        /// <summary>
        /// Called when [terminated].
        /// </summary>
        protected virtual void OnTerminated()
        {
            if (Terminated != null)
                Terminated(this, EventArgs.Empty);
        }

        /// <summary>
        /// Called when [eject completed].
        /// </summary>
        protected virtual void OnEjectCompleted(EjectCompletedEventArgs e)
        {
            if (EjectCompleted != null)
                EjectCompleted(this, e);
        }

        /// <summary>
        /// Called when [user operation invalidated].
        /// </summary>
        protected virtual void OnUserOperationInvalidated()
        {
            if (UserOperationInvalidated != null)
                UserOperationInvalidated(this, EventArgs.Empty);
        }

        /// <summary>
        /// Called when [CPRM license dialog opened].
        /// </summary>
        protected virtual void OnCPRMLicenseDialogOpened()
        {
            if (CPRMLicenseDialogOpened != null)
            {
                CPRMLicenseDialogOpened(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Starts the playback.
        /// </summary>
        /// <param name="uri">The URI.</param>
        /// <param name="sourceType">Type of the source.</param>
        /// <param name="startPosition">The start position.</param>
        /// <param name="isForceRestart">if set to <c>true</c> [is force restart].</param>
        /// <returns>
        /// <c>true</c>.
        /// </returns>
        public virtual bool StartPlayback(Uri uri, MediaDiscType sourceType, double startPosition, bool isForceRestart)
        {
            System.Diagnostics.Trace.Assert(Dispatcher.CheckAccess(), "Consider initialize playback in the UI thread.");

            InternalErrorCode = (int)HRESULT.S_OK;
            ErrorCode = PlaybackErrorCode.Success;

            if (IsMediaInUseOrInvalid(uri, sourceType) && !isForceRestart)
            {
                OnInitialized();
            }
            else
            {
                BusyCounter++;
                PlayState = PlaybackState.Starting;

                UserControl oldRenderWindow = null;
                var renderWindowHandle = GetRenderWindow(sourceType, out oldRenderWindow).Handle;

                PlaybackDispatcher.BeginInvoke(new Action(() =>
                {
                    try
                    {
                        ResetPlayback(true);

                        // always set this, for text file play. NOTE: WMP bug.
                        SetPlaybackUri(uri);
                        BuildPlayback(renderWindowHandle, uri, sourceType, startPosition);
                    }
                    catch (Exception ex)
                    {
                        System.Diagnostics.Trace.TraceError("BuildPlayback Error: " + ex.ToString());

                        if (ex.IsComException())
                        {
                            if (ErrorCode == PlaybackErrorCode.Success)
                            {
                                var comEx = ex as COMException;
                                if (comEx != null)
                                {
                                    InternalErrorCode = comEx.ErrorCode;
                                }
                                ErrorCode = PlaybackErrorCode.ComException;
                            }
                        }
                        else if (ex.IsIORelatedException())
                        {
                            if (ErrorCode == PlaybackErrorCode.Success)
                            {
                                ErrorCode = PlaybackErrorCode.IOException;
                            }
                        }
                        else
                        {
                            throw;
                        }
                    }
                    finally
                    {
                        this.Dispatcher.BeginInvoke(new Action(()=>
                            {
                                if (oldRenderWindow != null)
                                {
                                    oldRenderWindow.Dispose();
                                    oldRenderWindow = null;
                                }
                            }));

                        if (ErrorCode != PlaybackErrorCode.Success)
                        {
                            if (ErrorCode != PlaybackErrorCode.RegionCodeError)
                            {
                                DoStopCurrentPlayback(true);
                            }
                            PlayState = PlaybackState.Stop;
                        }

                        BusyCounter--;

                        OnInitialized();
                    }
                }));
            }

            return true;
        }

        /// <summary>
        /// Stops the current playback.
        /// </summary>
        public void StopCurrentPlayback()
        {
            var dis = PlaybackDispatcher;
            if (dis != null)
                dis.Invoke(new Action(() =>
                {
                    try
                    {
                        BusyCounter++;
                        DoStopCurrentPlayback(false);
                    }
                    finally
                    {
                        BusyCounter--;
                    }
                }));
        }

        /// <summary>
        /// Ejects the disc.
        /// </summary>
        public void EjectDisc()
        {
            Playback_BeginInvoke(new Action(() =>
            {
                try
                {
                    DoEjectDisc();
                }
                catch (Exception ex)
                {
                    if (!ex.IsComException())
                    {
                        throw;
                    }
                }
            }));
        }

        /// <summary>
        /// Starts to play.
        /// </summary>
        /// <remarks>
        /// we need this method, especially for the BD video. Since the menu
        /// display need the user input, but before any play action, the first
        /// menu displayed is not very shining.
        /// for me, at least, this is useful.
        /// </remarks>
        public virtual void StartPlay()
        {
            Playback_BeginInvoke(new Action(() =>
                {
                    try
                    {
                        DoStart();
                    }
                    catch (Exception ex)
                    {
                        if (!ex.IsComException())
                        {
                            throw;
                        }
                    }
                    OnStarted();
                }));
        }

        /// <summary>
        /// Allow any derived class to control the way start.
        /// </summary>
        protected virtual void DoStart()
        {
        }

        /// <summary>
        /// Does the stop play back.
        /// </summary>
        protected virtual void DoStopCurrentPlayback(bool disposing)
        {
            OnTerminated();
            ResetPlayback(true);
        }

        /// <summary>
        /// Resets the playback.
        /// </summary>
        /// <param name="isTerminated">if set to <c>true</c> [is terminated].</param>
        protected virtual void ResetPlayback(bool isTerminated)
        {
        }

        /// <summary>
        /// Plays this instance.
        /// </summary>
        public virtual void Play()
        {
            Playback_BeginInvoke(new Action(() =>
                                                {
                                                    try
                                                    {
                                                        DoPlay();
                                                    }
                                                    catch (Exception ex)
                                                    {
                                                        if (!ex.IsComException())
                                                        {
                                                            throw;
                                                        }
                                                    }
                                                }));
        }

        /// <summary>
        /// Plays Blu-Ray object. from pause state or after select one BD menu button.
        /// </summary>
        public virtual void PlayIgnorePlaybackStatus()
        {
            Playback_BeginInvoke(new Action(() =>
                                                {
                                                    try
                                                    {
                                                        DoPlayIgnorePlaybackStatus();
                                                    }
                                                    catch (Exception ex)
                                                    {
                                                        if (!ex.IsComException())
                                                        {
                                                            throw;
                                                        }
                                                    }
                                                }));
            
        }

        /// <summary>
        /// Pauses this instance.
        /// </summary>
        public virtual void Pause()
        {
            Playback_BeginInvoke(new Action(() =>
                                                {
                                                    try
                                                    {
                                                        DoPause();
                                                    }
                                                    catch (Exception ex)
                                                    {
                                                        if (!ex.IsComException())
                                                        {
                                                            throw;
                                                        }
                                                    }
                                                }));
        }

        public DispatcherOperation Stop()
        {
            return Playback_BeginInvoke(new Action(() =>
                                         {
                                             try
                                             {
                                                 DoStop();
                                             }
                                             catch (Exception ex)
                                             {
                                                 if (!ex.IsComException())
                                                 {
                                                     throw;
                                                 }
                                             }
                                         }));
        }

        /// <summary>
        /// Stops the title.
        /// 
        /// It is used for now playing image file!
        /// </summary>
        public void StopTitle()
        {
            Playback_BeginInvoke(new Action(() =>
            {
                try
                {
                    DoStopTitle();
                }
                catch (Exception ex)
                {
                    if (!ex.IsComException())
                    {
                        throw;
                    }
                }
            }));
        }

        /// <summary>
        /// Suspends playback object.
        /// </summary>
        /// <remarks>
        /// this method is used for forcing the playback object to 
        /// enter our predefined FSM states.
        /// </remarks>
        public void Suspend()
        {
            Playback_BeginInvoke(new Action(() =>
                                                {
                                                    try
                                                    {
                                                        DoSuspend();
                                                    }
                                                    catch (Exception ex)
                                                    {
                                                        if (!ex.IsComException())
                                                        {
                                                            throw;
                                                        }
                                                    }
                                                }));
        }

        /// <summary>
        /// Determines if current playing can pause.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this playing can be pause; otherwise, <c>false</c>.
        /// </value>
        public bool CanPause
        {
            get
            {
                return canPause;
            }
            internal set
            {
                if (canPause != value)
                {
                    canPause = value;
                    BeginReportPropertyChanged("CanPause");
                }
            }
        }

        /// <summary>
        /// Determines if current playing can stop.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this playing can be stopped; otherwise, <c>false</c>.
        /// </value>
        public bool CanStop
        {
            get 
            { 
                return canStop; 
            }
            internal set
            {
                if (canStop != value)
                {
                    canStop = value;
                    BeginReportPropertyChanged("CanStop");
                }
            }
        }


        /// <summary>
        /// Does the play.
        /// </summary>
        protected virtual void DoPlay()
        {
        }

        /// <summary>
        /// Does the play ignore playback status.
        /// </summary>
        protected virtual void DoPlayIgnorePlaybackStatus()
        {
        }

        /// <summary>
        /// Does the pause.
        /// </summary>
        protected virtual void DoPause()
        {
        }

        /// <summary>
        /// Does the stop.
        /// </summary>
        protected virtual void DoStop()
        {
            ResetPlayback(false);
        }

        /// <summary>
        /// Does the suspend.
        /// </summary>
        protected virtual void DoSuspend()
        {
            ResetPlayback(false);
        }

        /// <summary>
        /// Does the stop title.
        /// </summary>
        protected virtual void DoStopTitle()
        {
        }

        #region Playback Thread Exception Handling

        /// <summary>
        /// Handles the UnhandledException event of the playbackDispatcher control.
        /// Catching All Exceptions In the playback thread.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.Threading.DispatcherUnhandledExceptionEventArgs"/> instance containing the event data.</param>
        private static void playbackDispatcher_UnhandledException(object sender, DispatcherUnhandledExceptionEventArgs e)
        {
            var msg = "Caught Unhandled exception: " + e;
            System.Diagnostics.Trace.TraceError(msg);
        }

        #endregion

        protected override void Dispose(bool disposing)
        {
            var dr = System.Threading.Interlocked.Exchange(ref playbackDispatcher, null);
            if (dr != null)
            {
                dr.BeginInvokeShutdown(DispatcherPriority.ApplicationIdle);
                dr = null;
            }
            base.Dispose(disposing);
        }
        #endregion Methods
    }
}
#endif
