namespace Ellemex.Recode.ViewModels
{
  using System;
  using System.ComponentModel;
  using System.Threading;
  using System.Windows;
  using System.Windows.Controls;
  using System.Diagnostics.CodeAnalysis;

  using Ellemex.Recode.CommonContracts;
  using Ellemex.Recode.Helper;
  using Ellemex.Recode.Resources;
  using Ellemex.License;
  using System.Collections.Generic;
  using System.Windows.Input;

  #region PlaybackViewModels

  /// <summary>
  /// This View Model serves for playback related tasks.
  /// </summary>
  public abstract class MasterPlaybackVM : MainVMBase, IPlaybackViewModel, IVolumeControl
  {
          /// <summary>
        /// Db for the IsPauseVisible property.
        /// </summary>
        public static readonly System.Windows.DependencyProperty PauseButtonVisible = System.Windows.DependencyProperty.Register("IsPauseVisible", typeof(bool), typeof(MasterPlaybackVM));

    #region member variables
    /// <summary>
    /// JobViewModel that the actual media source depends on.
    /// </summary>
    protected JobVMBase _currentJobViewModel;

    /// <summary>
    /// Contains an IPlaybackContoller instance to dirct the playback service.
    /// </summary>
    protected GenericPlaybackController _playbackController;

    /// <summary>
    /// MediaSource is the subject for the playback operation, that is currently taking place in the 
    /// background.
    /// </summary>
    protected IMediaSource _mediaSource;

    /// <summary>
    /// DontButtonCaption keeps track of the title of the done button.
    /// </summary>
    protected string _doneButtonCaption;

    /// <summary>
    /// CurrentlyPlayingTitle keeps track of the title that is currently played back.
    /// </summary>
    protected IMediaItem _currentlyPlayingTitle;

    /// <summary>
    /// A synchronization event that indicates the validity of the rendering surface container.
    /// </summary>
    protected AutoResetEvent _renderingSurfaceContainerValid;

    /// <summary>
    /// A synchronization event that indicates the validity of the controller.
    /// </summary>
    protected AutoResetEvent _controllerValid;

    /// <summary>
    /// A flag that indicates whether the rendering surface is initialized.
    /// </summary>
    protected bool _renderingSurfaceIsInitialized;

    /// <summary>
    /// A flag that indicates whether the controller is initialized.
    /// </summary>
    protected bool _controllerIsInitialized;

    /// <summary>
    /// Is the OSD visible?
    /// </summary>
    protected bool _isOnscreenDisplayVisible;

    /// <summary>
    /// Mute?
    /// </summary>
    protected bool _isMuted;
    /// <summary>
    /// Volume.
    /// </summary>
    protected double _volume;
    /// <summary>
    /// Is MasterMode in Edit mode?
    /// </summary>
    protected bool _isEditMode;
    /// <summary>
    /// The current edit mode.
    /// </summary>
    private VideoEditMode _editMode = VideoEditMode.None;
    /// <summary>
    /// The crop settings view model.
    /// </summary>
    protected VideoCropVM _cropSettings;
    /// <summary>
    /// The trim settings view model.
    /// </summary>
    protected VideoTrimVM _trimSettings;

        /// <summary>
        /// A variable that holds whether the object was disposed.
        /// </summary>
        private bool _disposed;

    /// <summary>
    /// Creates the playback controller for the given rendering target type.
    /// </summary>
    public abstract GenericPlaybackController CreateVideoPlaybackController(
      RenderingTargetType renderingType,
      double volume,
      bool isMuted);

    #endregion

    #region protected members
    /// <summary>
    /// The rendering types Direct3D or DirectX.
    /// </summary>
    protected RenderingTargetType _renderingTargetType = RenderingTargetType.WinHandle;

    /// <summary>
    /// A flag that indicates if the current setup of the playback controller is the
    /// first one.
    /// </summary>
    protected bool _initialControllerSetup = true;
    #endregion

    #region protected virtual methods
    /// <summary>
    /// Will be called after a new title was set to the CurrentlyPlayTitle 
    /// property.
    /// </summary>
    protected abstract void CurrentlyPlayingTitleChanged();
    #endregion
        private GenericCommand _doneCommand;

        #region constructor/destructor
        /// <summary>
        /// Constructor to initialize all the dependent objects.
        /// </summary>
        public MasterPlaybackVM()
    {
      this.IsOnscreenDisplayVisible = false;
      this._renderingSurfaceIsInitialized = false;
      this._controllerIsInitialized = false;
      this._renderingSurfaceContainerValid = new AutoResetEvent(false);
      this._controllerValid = new AutoResetEvent(false);

      // Register some events.
      PowerManagement.SystemSuspending += PowerManagement_SystemSuspending;
    }
    #endregion

    #region public properties
    /// <summary>
    /// The crop settings view model.
    /// </summary>
      public VideoCropVM CropSettings
      {
        // Created lazily from the title current at first access; OnDeactivated clears it so the
        // next activation builds a fresh one.
        get { return _cropSettings ?? (_cropSettings = new VideoCropVM(this.CurrentlyPlayingTitle)); }
      }
      /// <summary>
    /// The trim settings view model.
    /// </summary>
    public VideoTrimVM TrimSettings
    {
      get { return _trimSettings ?? (_trimSettings = new VideoTrimVM(this.CurrentlyPlayingTitle)); }
    }

    /// <summary>
    /// The current edit mode.
    /// </summary>
    public VideoEditMode EditMode
    {
      get { return _editMode; }
      set
      {
        if (_editMode != value)
        {
          _editMode = value;
          ReportPropertyChanged("EditMode");
        }
      }
    }

    /// <summary>
    /// Gets or sets whether the playback view is in edit mode.
    /// </summary>
    public bool IsEditMode
    {
      get { return _isEditMode; }
      set
      {
        if (_isEditMode != value)
        {
          if (value)
          {
            // If we're leaving edit-mode, we don't care about limitations (the
            // reason why we're leaving edit mode might be the license limitation)
            if (!LicenseHelper.ConsumeLicenseLimitation(LicenseLimitationId.PreviewMode))
            {
              _isEditMode = false; // Don't enter edit mode
            }
            else
            {
              _isEditMode = value; // Enter edit mode
            }
          }
          else
          {
            _isEditMode = false; // Leave edit mode
          }

          // The caption switches to Apply whenever entering was requested, even if the license
          // check kept edit mode off; the change notification is raised in both cases.
          if(value)
          {
            DoneButtonCaption = StringLoader.LoadString("idsApply");
          }

          ReportPropertyChanged("IsEditMode");
        }
      }
    }

    /// <summary>
    /// Used to disable Edit navigation on disc-based video titles (that were restored
    /// from a disc)
    /// </summary>
    public bool IsEditAvailable
    {
      get
      {
        var job = _currentJobViewModel as MediaContentJobVM;
        return job != null && job.IsEditAvailable;
      }
    }

        public bool IsEditAdvertised
        {
          get
          {
            var job = _currentJobViewModel as MediaContentJobVM;
            return job != null && job.IsEditAdvertised;
          }
        }


        /// <summary>
        /// Contains an IPlaybackContoller instance to direct the playback service.
        /// </summary>
        public GenericPlaybackController Controller
    {
      get
      {
        if (this._playbackController == null)
        {
          // Save the controller's current (unchanged) state for a fallback.
          if (this._initialControllerSetup)
          {
            this._volume = this.MaxVolume;
            this._isMuted = false;
          }

          // Create a controller depending on the state of the clr parameter.
          this._playbackController =
            this.CreateVideoPlaybackController(
              this.RenderingTargetType,
              this._volume,
              this._isMuted);

          // Register for the setup event of the media player.
          this._playbackController.MediaPlayer.Setup += this.MediaPlayerSetupFinished;
          this._playbackController.MediaPlayer.PlaybackSkipToTitle += SkipToTitleEventHandler;

          // Register for property change events of the controller.
          this._playbackController.PropertyChanged += ControllerPropertyChangedHandler;

          // The master view model always points at the controller this view model created, and is
          // cleared again whenever that controller is disposed.
          Locator.Instance.MasterVM.ActivePlaybackController = _playbackController;
          this.ReportPropertyChanged("Controller");
        }
        return this._playbackController;
      }
    }

    /// <summary>
    /// Gets or sets whether the onscreendisplay is visible.
    /// </summary>
    public bool IsOnscreenDisplayVisible
    {
      get { return this._isOnscreenDisplayVisible; }
      set
      {
        this._isOnscreenDisplayVisible = value;
        this.ReportPropertyChanged("IsOnscreenDisplayVisible");
      }
    }

    /// <summary>
    /// Gets or sets the rendering target type.
    /// </summary>
    public RenderingTargetType RenderingTargetType
    {
      set
      {
        // Changing the rendering type tears down the existing controller; the next Controller
        // access lazily creates a new one for the new type.
        if (this._renderingTargetType != value)
        {
          // Unregister from the setup event.
          if (this._playbackController != null)
          {
            // If the playback controller has already been set up, 
            // it is not the first one anymore.
            this._initialControllerSetup = false;

            this._playbackController.MediaPlayer.Setup -= this.MediaPlayerSetupFinished;
            this._playbackController.MediaPlayer.PlaybackSkipToTitle -= SkipToTitleEventHandler;

            // Unregister from property change events.
            this._playbackController.PropertyChanged -= ControllerPropertyChangedHandler;

            // Dispose of the playback controller.
            this._playbackController.Dispose();
            this._playbackController = null;
            // Resetting the event makes later waiters block until the new controller reports its
            // setup as finished.
            this._controllerValid.Reset();
            this._controllerIsInitialized = false;
            Locator.Instance.MasterVM.ActivePlaybackController = null;
          }
        }
        this._renderingTargetType = value;
        this.ReportPropertyChanged("RenderingTargetType");
      }
      get { return this._renderingTargetType; }
    }

    /// <summary>
    /// Gets the title of the main window.
    /// </summary>
    public override string Title
    {
      get
      {
        return StringLoader.LoadString("idsPlaybackTitle") + " " + (MediaSource != null ? MediaSource.Name : "");
      }
    }

    /// <summary>
    /// Determines whether the rendering target supports skipping to different titles within a video.
    /// </summary>
    public virtual bool CanSelectTitles
    {
      get { return false; }
    }

    /// <summary>
    /// The title of the done button.
    /// </summary>
    public string DoneButtonCaption
    {
      get { return this._doneButtonCaption; }
      set
      {
        // Prevent redundant property updates.
        if (this._doneButtonCaption != value)
        {
          this._doneButtonCaption = value;
          ReportPropertyChanged("DoneButtonCaption");
        }
      }
    }

    /// <summary>
    /// MediaSource is the subject for the playback operation, that is currently taking place in the 
    /// background.
    /// </summary>
    public IMediaSource MediaSource
    {
      get { return this._mediaSource; }
      set
      {
        // MediaSource change not req.?
        if (this._mediaSource != value)
        {
          // Set the new MediaSource.
          this._mediaSource = value;

          this.MediaSourceChanged();

          this.ReportPropertyChanged("MediaSource");
        }
      }
    }

    /// <summary>
    /// CurrentlyPlayingTitle is the target that is currently played back.
    /// </summary>
    public IMediaItem CurrentlyPlayingTitle
    {
      get { return this._currentlyPlayingTitle; }
      set
      {
        // Title change not req.?
        if (this._currentlyPlayingTitle != value)
        {
          // Set the new CurrentlyPlayingTitle.
          this._currentlyPlayingTitle = value;

          this.CurrentlyPlayingTitleChanged();

          // Existing crop and trim view models are retargeted instead of recreated, so bindings to
          // them stay valid; unset ones are built lazily with the new title.
          if (this._cropSettings != null)
          {
            this._cropSettings.ResetMediaItem(this._currentlyPlayingTitle);
          }

          if (this._trimSettings != null)
          {
            this._trimSettings.ResetMediaItem(this._currentlyPlayingTitle);
          }

          this.ReportPropertyChanged("CurrentlyPlayingTitle");
        }
      }
    }
    #endregion

    #region public methods
    /// <summary>
    /// Invalidates the rendering surface container (to revert to an uninitialized state, in case it
    /// was moved away from one panel to another)
    /// </summary>
    public void InvalidateRenderingSurfaceContainer()
    {
      this._renderingSurfaceIsInitialized = false;
      this._renderingSurfaceContainerValid.Reset();
    }

    /// <summary>
    /// Gets whether the a media item from mediasource is currently being played.
    /// </summary>
    protected virtual bool IsCurrentlyPlaying()
    {
      return this._playbackController != null &&
            !(this._playbackController.IsPaused || this._playbackController.IsStopped ||
            this._playbackController.IsStarting) &&
            !this._playbackController.IsInErrorState;
    }

    /// <summary>
    /// Sets the container where the video should be displayed.
    /// </summary>
    /// <param name="panel">The panel on which the video should be rendered.</param>
    public void SetRenderingSurfaceContainer(Panel panel)
    {
      // Accessing Controller here may create the controller, so the rendering surface container is
      // what triggers controller creation.
      this.Controller.MoveRenderingSurfaceTo(panel);
      this._renderingSurfaceIsInitialized = true;
      this._renderingSurfaceContainerValid.Set();
    }

    /// <summary>
    /// Starts playing the specified MediaSource in a worker thread.
    /// </summary>
    /// <param name="mediaSource">MediaItem that will be played.</param>
    /// <param name="startPaused">True, if the playback should be paused after the first image is displayed.</param>
    protected virtual void Play(IMediaSource mediaSource, bool startPaused = true)
    {
      DispatcherHelper.InvokeAccessAction(Dispatcher, () =>
      {
        // First reset
        MediaSource = null;

        // Preview the mediaSource.
        MediaSource = mediaSource;

        // Playback starts only if the controller exists, play is enabled, the surface is ready and
        // the controller is stopped or paused.
        if (!CanExecutePlayItem())
          return;

        // Play
        var mediaSources = new List<IMediaSource>();
        mediaSources.Add(mediaSource);
        Controller.StartPaused = startPaused;
        Controller.Play(mediaSources);
      }
      );
    }

    /// <summary>
    /// Starts playing the specified MediaItem in a worker thread. 
    /// </summary>
    /// <param name="mediaSource">Item that will be played.</param>
    /// <param name="startPaused">True, if the playback should be paused after the first image is displayed.</param>
    public virtual void StartPlayback(IMediaSource mediaSource, bool startPaused = true)
    {
      if (mediaSource == null)
      {
        throw new ArgumentNullException("mediaSource");
      }

      // When the surface is not yet placed, a background thread blocks until
      // SetRenderingSurfaceContainer signals; with an AutoResetEvent only one waiting thread is
      // released per signal.
      if (!this._renderingSurfaceIsInitialized)
      {
        // Wait for rendering surface and playback controller to be ready.
        new Thread(
          () =>
          {
            this._renderingSurfaceContainerValid.WaitOne();
            Play(mediaSource, startPaused);
          }) { IsBackground = true }.Start(); ;
      }
      else
      {
        Play(mediaSource, startPaused);
      }
    }

    /// <summary>
    /// Pauses the current playback.
    /// </summary>
    public virtual void PauseCurrentPlayback()
    {
      this.Controller.Pause();
    }

    /// <summary>
    /// Stops the current playback.
    /// </summary>
    public virtual void StopCurrentPlayback()
    {
      this.Controller.Stop();
    }

    #endregion

        #region IPlaybackViewModel Members
        /// <summary>
        /// Gets or sets whether the pause button is visible.
        /// </summary>
        public bool IsPauseVisible
        {
          get { return (bool)GetValue(PauseButtonVisible); }
          set { SetValue(PauseButtonVisible, value); }
        }
        #endregion

        #region IDisposable Members
        /// <summary>
        /// Disposes the current instance.
        /// <param name="releaseManagedResources">A value indicating whether the managed resources should be released, too.</param>
        /// </summary>
        protected override void Dispose(bool releaseManagedResources)
        {
          if (!_disposed)
          {
            _renderingSurfaceIsInitialized = false;
            _controllerIsInitialized = false;

            if (releaseManagedResources)
            {
              // Unregister from events
              PowerManagement.SystemSuspending -= PowerManagement_SystemSuspending;

              // Both the job subscription and controller subscriptions are removed before
              // disposing, so no handler runs on a disposed instance.
              if (_currentJobViewModel != null)
              {
                _currentJobViewModel.PropertyChanged -= CurrentJobPropertyChangedHandler;
              }

              if (_playbackController != null)
              {
                // Unregister from the setup event.
                _playbackController.MediaPlayer.Setup -= this.MediaPlayerSetupFinished;
                _playbackController.MediaPlayer.PlaybackSkipToTitle -= SkipToTitleEventHandler;

                // Unregister from property change events.
                _playbackController.PropertyChanged -= ControllerPropertyChangedHandler;

                // Dispose of the playback controller.
                _playbackController.Dispose();
                _playbackController = null;
                Locator.Instance.MasterVM.ActivePlaybackController = null;
              }

              _controllerValid.Dispose();
              _renderingSurfaceContainerValid.Dispose();
            }

            _disposed = true;
          }

          // Call the implementation of the base class
          base.Dispose(releaseManagedResources);
        }
        #endregion

        #region event handling methods
        private void PowerManagement_SystemSuspending(object sender, EventArgs e)
        {
          // Suspend notifications may arrive off the UI thread, so the stop is marshalled
          // synchronously to the dispatcher; it only applies in disc playback mode.
          Application.Current.Dispatcher.Invoke(new Action(() =>
          {
            if (Locator.Instance.MasterVM.ViewMode == MainViewMode.DiscPlayback
              && _playbackController != null)
            {
              _playbackController.Stop();
            }
          }));
        }

    /// <summary>
    /// Private method that will be called when the MediaPlayer Setup operation is done. This method is needed, because we
    /// can not compute the rendering surface size in this method and must wait for the change in the media player (see below)
    /// </summary>
    /// <param name="sender">the sending object: the media player</param>
    /// <param name="e">empty eventargs</param>
    internal virtual void MediaPlayerSetupFinished(object sender, MediaPlayerSetupEventArgs e)
    {
      this._controllerIsInitialized = true;
      this._controllerValid.Set();
    }

    /// <summary>
    /// The playback controller's PropertyChanged event handler.
    /// </summary>
    /// <param name="sender">The sender of the event.</param>
    /// <param name="e">The arguments of the event.</param>
    protected void ControllerPropertyChangedHandler(object sender, PropertyChangedEventArgs e)
    {
      // Trim duration = controller duration.
      if (e.PropertyName == "Duration")
      {
        // Trim duration follows the controller only when trim settings already exist; a
        // later-created VideoTrimVM does not get the earlier duration from here.
        if (this._trimSettings != null)
        {
          this._trimSettings.Duration = this.Controller.Duration;
        }
      }
    }

        /// <summary>
        /// Perform the functionality when the playback is done.
        /// </summary>
        protected virtual void OnPlaybackDone()
        {
          if (_cropSettings != null)
          {
            _cropSettings.UpdateMediaItem();
          }

          if (_trimSettings != null)
          {
            _trimSettings.UpdateMediaItem();
          }
        }
        #endregion

        #region Commands
        /// <summary>
        /// Command for the Playback UI's Done button
        /// It reverts the button caption and goes back to the edit-pane.
        /// </summary>
        public System.Windows.Input.ICommand DoneCommand
        {
          get
          {
            if (_doneCommand == null)
              _doneCommand = new GenericCommand(a => OnPlaybackDone(), null);

            return _doneCommand;
          }
        }

    /// <summary>
    /// Play the MediaSource.
    /// </summary>
    public ICommand PlayItemCommand
    {
      get
      {
        // A new command object is built on every access, unlike DoneCommand which is cached.
        return new GenericCommand(
          a => this.Controller.Play(new IMediaSource[] { MediaSource }),
          a => this.CanExecutePlayItem());
      }
    }

        /// <summary>
        /// Virtual. Pauses playback of the targeted mediaItem.
        /// </summary>
        public virtual ICommand PauseItemCommand
        {
          get
          {
            return new GenericCommand(
              a => Controller.Pause(),
              a => CanExecutePauseItem());
          }
        }

        /// <summary>
        /// Command that resets the crop and trim-settings to the original.
        /// </summary>
        public virtual ICommand RevertToOriginalCommand
        {
          get { return new GenericCommand(a => RevertToOriginal(), null); }
        }

        /// <summary>
        /// Revert to the original settings. 
        /// </summary>
        protected virtual void RevertToOriginal()
        {
          if (this.EditMode == VideoEditMode.Trim &&
                    this._trimSettings != null)
          {
            this.TrimSettings.RevertToOriginal();
          }

          if (this.EditMode == VideoEditMode.Crop &&
                    this._cropSettings != null)
          {
            this.CropSettings.RevertToOriginal();
          }
        }
        #endregion


        #region Activate/Deactivate
        /// <summary>
        /// Activate or deactivate this PlaybackViewModel.
        /// </summary>
        /// <param name="activate">Activate = true, deactivate = false.</param>
        public void Activate(bool activate)
        {
          if (activate)
            OnActivated();
          else
            OnDeactivated();
        }

        /// <summary>
        /// Virtual method, that is executed upon activate.
        /// Initializes _currentJobViewModel and its event to match the current job.
        /// </summary>
        protected override void OnActivated()
        {
          base.OnActivated();

          this.DoneButtonCaption = StringLoader.LoadString("idsDone");

          // Unsubscribing from the previous job first prevents duplicate handlers when activation
          // is repeated.
          if (_currentJobViewModel != null)
          {
            _currentJobViewModel.PropertyChanged -= CurrentJobPropertyChangedHandler;
          }

          _currentJobViewModel = Locator.Instance.MasterVM.CurrentJobViewModel;

          if (_currentJobViewModel != null)
          {
            _currentJobViewModel.PropertyChanged += CurrentJobPropertyChangedHandler;

            MediaContentJobVM mediaJob = _currentJobViewModel as MediaContentJobVM;
            if (mediaJob != null)
            {
              MediaSource = mediaJob.MediaSource;
            }
          }

          Locator.Instance.MasterVM.CurrentPlaybackViewModel = this;
        }

        /// <summary>
        /// Conducts everything that needs to be done when deactivating the Media Player.
        /// </summary>
        protected override void OnDeactivated()
        {
          base.OnDeactivated();
          if (_playbackController != null)
          {
            _playbackController.Stop();
          }

          Locator.Instance.MasterVM.CurrentPlaybackViewModel = null;
          // The backing fields are set directly, so no change notifications or license checks run
          // for this reset.
          _isEditMode = false; // reset back to non-edit mode
          _editMode = VideoEditMode.None;

          // Once the preview starts another edit is in progress, so revalidate Transcode Validity
          var mediaContentJob = this._currentJobViewModel as MediaContentJobVM;

          // Deactivation counts as the end of an edit, so the job revalidates its transcode state.
          if (mediaContentJob != null)
          {
            mediaContentJob.OnVideoEdited();
          }

          if (_currentJobViewModel != null)
          {
            _currentJobViewModel.PropertyChanged -= CurrentJobPropertyChangedHandler;
          }

          _currentJobViewModel = null;
          MediaSource = null;
          // Dropping these forces new crop and trim view models for the next title.
          _trimSettings = null;
          _cropSettings = null;
        }
        #endregion


        #region CanExecute methods
        /// <summary>
        /// Virtual method. Indicates whether PlayItemCommand can be executed.
        /// Override to implement or call on base class functions.
        /// </summary>
        /// <returns>True, if PlayItemCommand is ready to execute.</returns>
        protected virtual bool CanExecutePlayItem()
        {
          return this._playbackController != null &&
                  this._playbackController.IsPlayEnabled && this._renderingSurfaceIsInitialized &&
                  this.MediaSource != null && (this._playbackController.IsStopped || this._playbackController.IsPaused);
        }

        /// <summary>
        /// Virtual method. Indicates whether PauseItemCommand can be executed.
        /// Override to implement or call on base class functions.
        /// </summary>
        /// <returns>True, if PauseItemCommand is ready to execute.</returns>
        protected virtual bool CanExecutePauseItem()
        {
          return _playbackController != null && _playbackController.IsPlaying && !_playbackController.IsPaused;
        }
        #endregion

        #region IVolumeControl Members

        /// <summary>
        /// Gets the smallest meaningful change to the volume value.
        /// </summary>
        public double SmallChange
        {
          // With MaxVolume 1, SmallChange is 0.01 and LargeChange is 0.1.
          get { return this.MaxVolume / 100.0f; }
        }

        /// <summary>
        /// Gets the largest meaningful change to the volume value.
        /// </summary>
        public double LargeChange
        {
          get { return this.MaxVolume / 10.0f; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether audio output is muted.
        /// </summary>
        public bool Mute
        {
          get { return this._isMuted; }
          set
          {
            this._isMuted = value;
            this.Controller.Mute = value;
            this.ReportPropertyChanged("Mute");
          }
        }

        /// <summary>
        /// Gets or sets the volume value of the underlying media player.
        /// </summary>
        public double Volume
        {
          get { return this._volume; }
          set
          {
            this._volume = value;
            this.Controller.Volume = value;
            this.ReportPropertyChanged("Volume");
          }
        }

        /// <summary>
        /// Gets the maximum volume value that the underlying media player supports.
        /// </summary>
        public double MaxVolume
        {
          get
          {
            return 1;
          }
        }

        /// <summary>
        /// Gets the minimum volume value that the underlying media player supports.
        /// </summary>
        public double MinVolume
        {
          get { return 0; }
        }

        /// <summary>
        /// Gets the volume value of the underlying media player as percentage.
        /// </summary>
        public double VolumePercentage
        {
          // Clamped to 0..100; a volume of 0.5 gives 50.
          get { return Math.Min(100, Math.Max(0, Volume * 100.0f / MaxVolume)); }
        }
        #endregion

        #region abstract methods
        /// <summary>
        /// Implementation required: The event handler for the PropertyChanged event of the _currentJobViewModel object. 
        /// </summary>
        /// <param name="sender">The sender of the PropertyChangedEvent.</param>
        /// <param name="e">PropertyChangedEventArgs, that contains the property name of the changed property.</param>
        protected abstract void CurrentJobPropertyChangedHandler(object sender, PropertyChangedEventArgs e);

    /// <summary>
    /// Implementation required: The event handler for the SkipToTitle event of the _mediaPlayer object.
    /// </summary>
    /// <param name="sender">The sender of the event.</param>
    /// <param name="args">Event arguments.</param>
    protected abstract void SkipToTitleEventHandler(
      object sender,
      PlaybackSkipToTitleEventArgs args);

    /// <summary>
    /// Implementation required: Performs MediaSource change-operations. 
    /// </summary>
    protected abstract void MediaSourceChanged();
        #endregion
    }

  #endregion
}
