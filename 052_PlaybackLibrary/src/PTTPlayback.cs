using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.InteropServices.ComTypes;
using System.Windows;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Threading;
using Ellemex.Framework.Toolkit;
using NMCoFoundationLib;
using NMPlaybackComponentLib;

namespace PlaybackLibrary
{
    /// <summary>
    /// This is the abstract class for all kind of DVD/Blu-ray playback solution which uses the <c>.PTT.Components</c>.
    /// </summary>
    internal abstract class PTTPlayback : InternalPlaybackBase
    {
        /// <summary>
        /// Initialize a instance of <c>PTTPlayback</c>.
        /// </summary>
        /// <param name="type">The type to be used to render the output video.</param>
        public PTTPlayback(RenderingTargetType type)
            : base(type)
        {
        }
        
        /// <summary>
        /// Get or create the <c>NMPCAdvancedMediaPlaybackClass</c> instance.
        /// Derived class can use this property to access the <c>NMPCAdvancedMediaPlaybackClass</c> object to work with
        /// the playback component.
        /// </summary>
        protected NMPCAdvancedMediaPlaybackClass MediaPlayback
        {
            // Lazily created, and created again after DisposePlaybackComponent nulls the field.
            get
            {
                if (this.mediaPlayback == null)
                {
                    mediaPlayback = new NMPCAdvancedMediaPlaybackClass();
                }

                return mediaPlayback;
            }
        }

        #region PlaybackComponent Operations

        /// <summary>
        /// Create media objects with media source and media target. Preparing the playback  for playing.
        /// </summary>
        /// <param name="referenceWnd">The render window used to create a media target and have to be called from UI thread.</param>
        /// <param name="uri">Source of file need to playback</param>
        /// <param name="sourceType">File type. Current supporting DVD-Video, DVD-Video folder, BD-Movie(Blu-ray related)/BDMV, et al.</param>
        /// <param name="startPosition">strat position to playback</param>
        /// <returns>error code 0 is in OK status</returns>
        public override PlaybackErrorCode Setup(IntPtr referenceWnd, Uri uri, MediaDiscType sourceType, double startPosition)
        {
            // Captures the dispatcher of the thread calling Setup. PushEvent marshals native
            // events onto this thread, and DisposePlaybackComponent clears it so later events are
            // dropped.
            playbackDispatcher = Dispatcher.CurrentDispatcher;

            // The first delegate discards content left from a previous Setup. The second builds
            // the new source, target and settings. The result of PatentActivation becomes the
            // Setup result.
            return CustomExtensions.PatentActivation(
                        () =>
                        {
                            // Discard any existing content from a previous playback.
                            MediaPlayback.RemoveContentHandler();
                        },
                        () =>
                        {
                            // Create source and target to be used for the playback component.
                            using (AutoComPtr<INMPCMediaSource> source = new AutoComPtr<INMPCMediaSource>(PTTHelper.GetMediaSource(uri, sourceType)))
                            {
                                // The target is nested inside the source's using block so both
                                // pointers are still alive when CreateContentHandler wires them
                                // together. Both wrappers are released right after the content
                                // handler is created.
                                using (AutoComPtr<INMPCMediaTarget> target = new AutoComPtr<INMPCMediaTarget>(PTTHelper.GetMediaTarget(TargetType, referenceWnd)))
                                {
                                    // Create content handler to wire playback object to media source and target.
                                    this.MediaPlayback.CreateContentHandler(source.Ptr, target.Ptr);
                                }
                            }

                            // Configure event queue, so that it can continue playing after different events.
                            using (AutoComPtr<INMPCSetupEventQueue> setup = PTTHelper.RequestSetupInterface<INMPCSetupEventQueue>(this.MediaPlayback))
                            {
                                // The event queue is created once per instance and handed to the
                                // component again on every Setup, so a re-setup after Terminate
                                // keeps the same queue object.
                                if (eventQueue == null)
                                {
                                    eventQueue = new EventQueue(this);
                                }
                                setup.Ptr.SetupEventQueue(eventQueue, null);
                            }

                            // Check if the type is windowless
                            if (TargetType == RenderingTargetType.Windowless)
                            {
                                // Set the UseWindowlessMode settings to true and AllowOverlayRendering to true
                                using (AutoComPtr<INMPCSAVideoRendererSelection> selection = PTTHelper.RequestSettingsInterface<INMPCSAVideoRendererSelection>(this.MediaPlayback))
                                {
                                    selection.Ptr.UseWindowlessMode = true;
                                    // Allow overlay rendering for the case that the graphic card does not support plane overlay
                                    selection.Ptr.AllowOverlayRendering = true;
                                }
                            }

                            // Enable Smart Resizing
                            this.EnableSmartResize();

                            // EndSetup runs last so the event queue, windowless mode and smart
                            // resizing are all configured before setup is closed.
                            MediaPlayback.EndSetup();
                        });
        }

        /// <summary>
        /// Terminate the playback, release all resource in <c>NMPCAdvancedMediaPlaybackClass</c>
        /// to change it to state as just constructed.
        /// After terminated, the playback can be reused by calling
        /// <see cref="InternalPlaybackBase.Setup(IntPtr, Uri, MediaDiscType, double)"/> again.
        /// </summary>
        public override void Terminate()
        {
            // Stops first, then releases the component; afterwards MediaPlayback lazily creates a
            // fresh instance for the next Setup.
            this.Stop();
            this.DisposePlaybackComponent();
        }

        /// <summary>
        /// Enable automatic smart resize.
        /// This method is used to prepare the internal settings of <c>NMPCAdvancedMediaPlaybackClass</c>
        /// </summary>
        private void EnableSmartResize()
        {
            PTTHelper.EnableSmartResize(MediaPlayback);
        }

        /// <summary>
        /// The event receiving queue.
        /// All the event have to be pushed into this, so that <c>NMPCAdvancedMediaPlaybackClass</c>
        /// can summarize the event and handle some of them internally.
        /// </summary>
        /// <param name="coreEvent">core event</param>
        private void PushEvent(INMCFEvent coreEvent)
        {
            // Copies the field to a local because DisposePlaybackComponent may null it between the
            // check and the BeginInvoke call.
            Dispatcher dispatcher = playbackDispatcher;
            if (dispatcher != null)
            {
                // The event is handled asynchronously on the playback dispatcher, so the reporting
                // order follows the dispatcher queue, not the native call.
                dispatcher.BeginInvoke(new Action(
                    () =>
                    {
                        // COM failures while reading the event name are swallowed so one event
                        // cannot break the dispatcher loop. Any other exception is rethrown on the
                        // dispatcher thread.
                        try
                        {
                            string eventName = (coreEvent as INMCFNamedEvent).GetName();

                            ReportPlaybackEvent(PlaybackEventHelper.ToPlaybackEventCode(eventName));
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
        }

        /// <summary>
        /// Set the size of video rendering window.
        /// Should be called when window location is changed.
        /// They are absolute position value.
        /// </summary>
        /// <param name="x">x coordinate of the window</param>
        /// <param name="y">y coordinate of the window</param>
        /// <param name="width">width</param>
        /// <param name="height">height</param>
        public override void SetDisplayArea(int x, int y, int width, int height)
        {
            PTTHelper.SetDisplayArea(MediaPlayback, x, y, width, height);
        }

        /// <summary>
        /// Set target window for rendering and override the current target window.
        /// </summary>
        /// <param name="targetWindow">target window</param>
        public override void SetTarget(IntPtr targetWindow)
        {
            PTTHelper.SetTarget(MediaPlayback, targetWindow);
        }

        /// <summary>
        /// Sets the source video of the component to the supplied resolution. This call is only needed if the
        /// available source data is not equal to the reference resolution. That could be the case when a
        /// statically bitmap is mixed with the video.
        /// Set the reference resolution, the component fits its stretch and correction to this resolution.
        /// The client defines with this call the virtual reference resolution which the related software
        /// works. The component doesn't know the size of the application display and therefore it cannot
        /// calculate correct scaling factors. The reference resolution is used to calculate a device independent
        /// factor. </summary>
        /// <param name="resolution">The resolution of the source video.</param>
        public override void SetReferenceResolution(Size resolution)
        {
            PTTHelper.SetReferenceResolution(MediaPlayback, resolution);
        }

        /// <summary>
        /// Tell the renderer that the display settings on the current target are changed.
        /// </summary>
        public override void DisplayChanged()
        {
            PTTHelper.DisplayChanged(MediaPlayback);
        }

        /// <summary>
        /// Explicit tell the renderer to refresh the current video window.
        /// </summary>
        public override void NotifyRepaintWindow(IntPtr userData)
        {
            PTTHelper.NotifyRepaintWindow(MediaPlayback);
        }

        /// <summary>
        /// Tell the renderer that the window position has changed.
        /// </summary>
        public override void NotifyWindowPositionChanged()
        {
            PTTHelper.NotifyWindowPositionChanged(MediaPlayback);
        }

        /// <summary>
        /// Tell the renderer that the window size has changed.
        /// </summary>
        public override void NotifyResizeWindow()
        {
            PTTHelper.NotifyResizeWindow(MediaPlayback);
        }

        /// <summary>
        /// Returns a list of all supported rendering modes.
        /// </summary>
        public override IEnumerable<string> GetRenderingModes()
        {
            return PTTHelper.GetRenderingModes(this.MediaPlayback);
        }

        /// <summary>
        /// Changes the current rendering mode.
        /// </summary>
        /// <param name="mode"></param>
        public override void SetCurrentRenderingMode(string mode)
        {
            PTTHelper.SetCurrentRenderingMode(MediaPlayback, mode);
        }

        /// <summary>
        /// Get the current rendering mode. 
        /// </summary>
        public override string GetCurrentMode()
        {
            return PTTHelper.GetCurrentMode(MediaPlayback);
        }
        /// <summary>
        /// Enable / Disable the non-linear stretch mode in the video renderer
        /// </summary>
        /// <param name="isNonLinearStretch">if using the non-linear stretch mode in the video renderer, set it to <c>true</c></param>
        public override void UseNonLinearStretch(bool isNonLinearStretch)
        {
            PTTHelper.UseNonLinearStretch(MediaPlayback, isNonLinearStretch);
        }

        #endregion

        #region Action

        /// <summary>
        /// Playback status: Returns whether the playback it playing
        /// </summary>
        /// <returns>true if the playback is playing</returns>
        public override bool IsPlaying()
        {
            try
            {
                // Status queries return false when the component raises a COM error, for example
                // when no content handler exists yet. Non-COM exceptions still propagate.
                using (AutoComPtr<INMPCRTPlayback> playback = PTTHelper.RequestRuntimeControlInterface<INMPCRTPlayback>(MediaPlayback))
                {
                    return playback.Ptr.IsPlaying();
                }
            }
            catch (Exception ex)
            {
                if (!ex.IsComException())
                {
                    throw;
                }

                return false;
            }
        }

        /// <summary>
        /// Playback status: Returns whether the playback it paused.
        /// </summary>
        /// <returns>true if the playback is paused</returns>
        public override bool IsPaused()
        {
            try
            {
                using (AutoComPtr<INMPCRTPlayback> playback = PTTHelper.RequestRuntimeControlInterface<INMPCRTPlayback>(MediaPlayback))
                {
                    return playback.Ptr.IsPaused();
                }
            }
            catch (Exception ex)
            {
                if (!ex.IsComException())
                {
                    throw;
                }

                return false;
            }
        }

        /// <summary>
        /// Playback status: Returns whether the playback is stopped.
        /// </summary>
        /// <returns>true if the playback is stoped</returns>
        public override bool IsStopped()
        {
            try
            {
                using (AutoComPtr<INMPCRTPlayback> playback = PTTHelper.RequestRuntimeControlInterface<INMPCRTPlayback>(MediaPlayback))
                {
                    return playback.Ptr.IsStopped();
                }
            }
            catch (Exception ex)
            {
                if (!ex.IsComException())
                {
                    throw;
                }

                return false;
            }
        }

        /// <summary>
        /// Start playback and set HwnSource compositionTarget which including special state flag for UI to render.
        /// </summary>
        public override void StartPlayback()
        {
            // Queued on the application dispatcher, so the render-mode change runs after Play
            // below has already been issued.
            Application.Current.Dispatcher.BeginInvoke(new Action(() => {
                // AMD HDMI black screen on Win7 show all screen
                var hwn = (HwndSource)HwndSource.FromDependencyObject(Application.Current.MainWindow);

                // Only OS version 6.1 switches the main window to software rendering. All other
                // versions keep the current render mode.
                if (Environment.OSVersion.Version.Major == 6 && Environment.OSVersion.Version.Minor == 1)
                {
                    hwn.CompositionTarget.RenderMode = System.Windows.Interop.RenderMode.SoftwareOnly;
                }
            }));

            Play();
        }
        
        /// <summary>
        /// play directly
        /// </summary>
        public override void PlayIgnorePlaybackStatus()
        {
            // Calls Play without the IsPlaying guard that Play() uses.
            using (AutoComPtr<INMPCRTPlayback> playback = PTTHelper.RequestRuntimeControlInterface<INMPCRTPlayback>(MediaPlayback))
            {
                playback.Ptr.Play();
            }
        }
        /// <summary>
        /// Start the playback. If runtime control is not playing before, this will let it play the current position.
        /// </summary>
        public override void Play()
        {
            using (AutoComPtr<INMPCRTPlayback> playback = PTTHelper.RequestRuntimeControlInterface<INMPCRTPlayback>(MediaPlayback))
            {
                // Skips Play when the component already reports playing, so repeated calls do not
                // restart it.
                if (playback.Ptr.IsPlaying() == false)
                {
                    playback.Ptr.Play();
                }
            }
        }

        /// <summary>
        /// Pause the playback. If runtime control is not paused before, this will let it pause current playback.
        /// </summary>
        public override void Pause()
        {
            using (AutoComPtr<INMPCRTPlayback> playback = PTTHelper.RequestRuntimeControlInterface<INMPCRTPlayback>(MediaPlayback))
            {
                if (playback.Ptr.IsPaused() == false)
                {
                    playback.Ptr.Pause();
                }
            }
        }

        /// <summary>
        /// Stop the playback. If runtime control is not stopped before, this will let it stop the playback.
        /// </summary>
        public override void Stop()
        {
            using (AutoComPtr<INMPCRTPlayback> playback = PTTHelper.RequestRuntimeControlInterface<INMPCRTPlayback>(MediaPlayback))
            {
                if (playback.Ptr.IsStopped() == false)
                {
                    playback.Ptr.Stop();
                }
                // The Stop event is reported even when the component was already stopped.
                ReportPlaybackEvent(PlaybackEventCode.Stop);
            }
        }

        /// <summary>
        /// Stop the playback. If runtime control is not stopped before, this will let it stop the playback.
        /// </summary>
        public override void StopTitle()
        {
            Stop();
        }

        /// <summary>
        /// Check whether component allows to call play.
        /// </summary>
        /// <returns>return <c>true</c> if playback can play currently; return <c>false</c> otherwise.</returns>
        public override bool CanPlay()
        {
            try
            {
                using (AutoComPtr<INMPCRTPlayback> playback = PTTHelper.RequestRuntimeControlInterface<INMPCRTPlayback>(MediaPlayback))
                {
                    return playback.Ptr.CanPlay();
                }
            }
            catch (Exception ex)
            {
                if (!ex.IsComException())
                {
                    throw;
                }

                return false;
            }
        }

        /// <summary>
        /// Check whether component allows to call pause.
        /// </summary>
        /// <returns>return <c>true</c> if playback can play currently; return <c>false</c> otherwise.</returns>
        public override bool CanPause()
        {
            try
            {
                using (AutoComPtr<INMPCRTPlayback> playback = PTTHelper.RequestRuntimeControlInterface<INMPCRTPlayback>(MediaPlayback))
                {
                    return playback.Ptr.CanPause();
                }
            }
            catch (Exception ex)
            {
                if (!ex.IsComException())
                {
                    throw;
                }

                return false;
            }
        }

        /// <summary>
        /// Check whether component allows to call stop.
        /// </summary>
        /// <returns>return <c>true</c> if playback can play currently; return <c>false</c> otherwise.</returns>
        public override bool CanStop()
        {
            try
            {
                using (AutoComPtr<INMPCRTPlayback> playback = PTTHelper.RequestRuntimeControlInterface<INMPCRTPlayback>(MediaPlayback))
                {
                    return playback.Ptr.CanStop();
                }
            }
            catch (Exception ex)
            {
                if (!ex.IsComException())
                {
                    throw;
                }

                return false;
            }
        }

        #endregion

        #region Seeking

        /// <summary>
        /// Gets the duration of the current playback title.
        /// </summary>
        public override TimeSpan Duration
        {
            get
            {
                try
                {
                    using (AutoComPtr<INMPCRTSeeking> seeking = PTTHelper.RequestRuntimeControlInterface<INMPCRTSeeking>(MediaPlayback))
                    {
                        // The component value is treated as TimeSpan ticks (100 ns). For example,
                        // 36,000,000,000 ticks is one hour. A COM failure yields zero.
                        return TimeSpan.FromTicks(seeking.Ptr.GetDuration());
                    }
                }
                catch (Exception ex)
                {
                    if (!ex.IsComException())
                    {
                        throw;
                    }

                    return TimeSpan.FromSeconds(0);
                }
            }
        }

        /// <summary>
        /// Gets or sets the current position of the playback.
        /// The property can also be used to set the current playback position.
        /// </summary>
        public override TimeSpan Position
        {
            get
            {
                try
                {
                    using (AutoComPtr<INMPCRTSeeking> seeking = PTTHelper.RequestRuntimeControlInterface<INMPCRTSeeking>(MediaPlayback))
                    {
                        return TimeSpan.FromTicks(seeking.Ptr.GetCurrentPosition());
                    }
                }
                catch (Exception ex)
                {
                    if (!ex.IsComException())
                    {
                        throw;
                    }

                    return TimeSpan.FromSeconds(0);
                }
            }
            // Unlike the getter, COM errors from the setter are not caught. When CanSeek is false,
            // the assignment is silently ignored.
            set
            {
                using (AutoComPtr<INMPCRTSeeking> seeking = PTTHelper.RequestRuntimeControlInterface<INMPCRTSeeking>(MediaPlayback))
                {
                    bool canSeek = seeking.Ptr.CanSeek();
                    if (canSeek)
                    {
                        Int64 begin = 0;
                        Int64 end = 0;
                        Int64 target = value.Ticks;
                        seeking.Ptr.GetSeekRange(out begin, out end);

                        // Make sure the seeking target is in the range
                        if (value.Ticks < begin)
                        {
                            target = begin;
                        }

                        if (value.Ticks > end)
                        {
                            target = end;
                        }

                        seeking.Ptr.Seek(target);
                    }
                }
            }
        }

        /// <summary>
        /// Check whether it is allow to seek.
        /// </summary>
        /// <returns>Return true if it is allow to seek; Otherwise false.</returns>
        /// <remarks>Currently we do not know the result of this function for BD title back to menu.</remarks>
        public override bool CanSeek()
        {
            try
            {
                using (AutoComPtr<INMPCRTSeeking> seeking = PTTHelper.RequestRuntimeControlInterface<INMPCRTSeeking>(MediaPlayback))
                {
                    return seeking.Ptr.CanSeek();
                }
            }
            catch (Exception ex)
            {
                if (!ex.IsComException())
                {
                    throw;
                }

                return false;
            }
        }

        /// <summary>
        /// Get the seek range of the current title.
        /// </summary>
        /// <param name="min">Output the minimal seek time</param>
        /// <param name="max">Output the maximal seek time</param>
        /// <returns>Return true if seek is supported.</returns>
        public override bool GetSeekRange(out TimeSpan min, out TimeSpan max)
        {
            try
            {
                using (AutoComPtr<INMPCRTSeeking> seeking = PTTHelper.RequestRuntimeControlInterface<INMPCRTSeeking>(MediaPlayback))
                {
                    Int64 begin = 0;
                    Int64 end = 0;

                    seeking.Ptr.GetSeekRange(out begin, out end);

                    min = TimeSpan.FromTicks(begin);
                    max = TimeSpan.FromTicks(end);
                }

                // Returns true whenever the range could be read, even if begin equals end.
                return true;
            }
            catch (Exception ex)
            {
                if (!ex.IsComException())
                {
                    throw;
                }
                
                // On COM failure both outputs are zero and the method returns false.
                min = TimeSpan.FromTicks(0);
                max = TimeSpan.FromTicks(0);

                return false;
            }
        }
        #endregion

        #region Speed
        /// <summary>
        /// Check whether the specified speed is supported by the runtime control
        /// </summary>
        /// <param name="value">The speed value of playback</param>
        /// <returns>Return true if it is allow to change to the specified speed.</returns>
        public override bool CanSetSpeed(double value)
        {
            try
            {
                using (AutoComPtr<INMPCRTPlaybackSpeed> playback = PTTHelper.RequestRuntimeControlInterface<INMPCRTPlaybackSpeed>(MediaPlayback))
                {
                    return playback.Ptr.CanSetPlaybackSpeed(value);
                }
            }
            catch (Exception ex)
            {
                if (!ex.IsComException())
                {
                    throw;
                }

                return false;
            }
        }

        /// <summary>
        /// Set the playback speed
        /// </summary>
        /// <param name="value">playback speed value</param>
        /// <param name="isCallPlay">need to call play function or not</param>
        public override bool SetSpeed(double value, bool isCallPlay)
        {
            try
            {
                using (AutoComPtr<INMPCRTPlaybackSpeed> playback = PTTHelper.RequestRuntimeControlInterface<INMPCRTPlaybackSpeed>(MediaPlayback))
                {
                    // An unsupported speed returns false without changing anything.
                    if (playback.Ptr.CanSetPlaybackSpeed(value))
                    {
                        playback.Ptr.SetPlaybackSpeed(value);
                        // With isCallPlay, the result reflects whether Play could be issued. The
                        // new speed is already applied even when this returns false.
                        if (isCallPlay)
                        {
                            using (AutoComPtr<INMPCRTPlayback> playbackPlay = PTTHelper.RequestRuntimeControlInterface<INMPCRTPlayback>(MediaPlayback))
                            {
                                if (playbackPlay.Ptr.CanPlay())
                                {
                                    playbackPlay.Ptr.Play();
                                    return true;
                                }

                                return false;
                            }
                        }

                        return true;
                    }

                    return false;
                }
            }
            catch (Exception ex)
            {
                if (!ex.IsComException())
                {
                    throw;
                }

                return false;
            }
        }

        /// <summary>
        /// Gets the current play back speed
        /// </summary>
        public override double Speed
        {
            get
            {
                try
                {
                    using (AutoComPtr<INMPCRTPlaybackSpeed> playback = PTTHelper.RequestRuntimeControlInterface<INMPCRTPlaybackSpeed>(MediaPlayback))
                    {
                        return playback.Ptr.GetCurrentPlaybackSpeed();
                    }
                }
                catch (Exception ex)
                {
                    if (!ex.IsComException())
                    {
                        throw;
                    }

                    // Falls back to normal speed (1) when the component cannot be queried.
                    return 1;
                }
            }
        }

        /// <summary>
        /// Check whether component allows to change the forwards playback speed
        /// </summary>
        /// <returns>return <c>true</c> if component allows to change the forwards playback speed; return <c>false</c> otherwise.</returns>
        public override bool CanForward()
        {
            try
            {
                using (AutoComPtr<INMPCRTPlaybackSpeed> playback = PTTHelper.RequestRuntimeControlInterface<INMPCRTPlaybackSpeed>(MediaPlayback))
                {
                    return playback.Ptr.CanChangeForwardsSpeed();
                }
            }
            catch (Exception ex)
            {
                if (!ex.IsComException())
                {
                    throw;
                }

                return false;
            }
        }

        /// <summary>
        /// Check whether component allows to change the backwards playback speed
        /// </summary>
        /// <returns>return <c>true</c> if component allows to change the backwards playback speed; return <c>false</c> otherwise.</returns>
        public override bool CanBackward()
        {
            try
            {
                using (AutoComPtr<INMPCRTPlaybackSpeed> playback = PTTHelper.RequestRuntimeControlInterface<INMPCRTPlaybackSpeed>(MediaPlayback))
                {
                    return playback.Ptr.CanChangeBackwardsSpeed();
                }
            }
            catch (Exception ex)
            {
                if (!ex.IsComException())
                {
                    throw;
                }

                return false;
            }
        }
        #endregion

        #region Others

        #region Menu Picker
        /// <summary>
        /// Check whether the playback node is at menu
        /// </summary>
        /// <returns>return true if at menu</returns>
        public override bool IsMenuActive()
        {
            return PTTHelper.IsMenuActive(this.MediaPlayback);
        }

        /// <summary>
        /// Cancel menu. Resume playback.
        /// </summary>
        /// <returns>return true if cancel menu successfully. false otherwise.</returns>
        public override bool Resume()
        {
            return PTTHelper.Resume(MediaPlayback);
        }

        /// <summary>
        /// Turn off still using still off command.
        /// </summary>
        public override void StillOff()
        {
            // Intentionally does nothing for this playback.
            return;
        }

        #region MenuThingy

        /// <summary>
        /// Gets whether the media content currently being played has a root menu.
        /// </summary>
        public override bool CanSelectRootMenu
        {
            get { return PTTHelper.CanSelectRootMenu(this.MediaPlayback); }
        }

        /// <summary>
        /// Gets whether the media content currently being played has a title menu.
        /// </summary>
        public override bool CanSelectTitleMenu
        {
            get { return PTTHelper.CanSelectTitleMenu(this.MediaPlayback); }
        }

        /// <summary>
        /// Go to root menu if possible.
        /// </summary>
        public override void GoToRootMenu()
        {
            PTTHelper.GoToRootMenu(this.MediaPlayback);
        }

        /// <summary>
        /// Go to title menu if possible.
        /// </summary>
        public override void GoToTitleMenu()
        {
            PTTHelper.GoToTitleMenu(this.MediaPlayback);
        }
        public override bool CanResume
        {
            get { return PTTHelper.CanResume(this.MediaPlayback); }
        }
        public override bool IsRootMenuExisting()
        {
            return PTTHelper.IsRootMenuExisting(this.MediaPlayback);
        }
        public override bool IsTitleMenuExisting()
        {
            return PTTHelper.IsTitleMenuExisting(this.MediaPlayback);
        }

        #endregion
        #endregion

        #region Streams
        public override ICollectionView GetVideoStreams()
        {
            return PTTHelper.GetVideoStreams(MediaPlayback);
        }
        public override bool SelectVideo(int nNumber)
        {
            return false;
        }
        public override ICollectionView GetSeconderyVideoStreams()
        {
            // Always an empty view, since secondary video is not offered by this playback.
            return PlaybackEventHelper.GetNewView(new List<VideoStreamInfo>(), -1);
        }
        public override bool SelectSeconderyVideo(int number)
        {
            return false;
        }
        public override bool EnableSeconderyVideo(bool isActive)
        {
            return false;
        }

        public override bool IsSeconderyVideoEnabled
        {
            get { return false; }
        }

        public override int CurrentVideoIndex
        {
            get { return PTTHelper.CurrentElementIndex(MediaPlayback, "NMPC.ElementSelection.VideoPrimary..{4149147B-8CE9-42FE-9D8E-DE9DE7D97447}"); }
        }

        public override int CurrentSecondaryVideoIndex
        {
            get { return PTTHelper.CurrentElementIndex(MediaPlayback, "NMPC.ElementSelection.VideoSecondary..{4950898D-2864-48A7-92EC-A100C91F3EB0}"); }
        }

        public override VideoStreamInfo? GetCurrentVideoStreamInfo()
        {
            return PTTHelper.GetCurrentVideoStreamInfo(MediaPlayback);
        }
        
        #region video resolution
        public override Size GetVideoResolution()
        {
            // Width and height stay 0 when the COM call fails, so callers get a 0×0 size instead
            // of an exception.
            int width = 0, height = 0;
            try
            {
                using (AutoComPtr<INMPCRTVideoWindow2> videoWindow = PTTHelper.RequestRuntimeControlInterface<INMPCRTVideoWindow2>(MediaPlayback))
                {
                    videoWindow.Ptr.GetVideoResolution(out width, out height);
                }
            }
            catch (Exception e)
            {
                if (!e.IsComException())
                {
                    throw;
                }
            }
            return new Size(width, height);
        }
        #endregion
        
        #region audio
        public override bool CanSelectAudio(int number)
        {
            return PTTHelper.CanSelectElement(MediaPlayback, "NMPC.ElementSelection.AudioPrimary..{913C1397-C6FE-4C72-906B-75D4D706D646}", number);
        }
        public override bool SelectAudio(int number)
        {
            return PTTHelper.SelectElement(MediaPlayback, "NMPC.ElementSelection.AudioPrimary..{913C1397-C6FE-4C72-906B-75D4D706D646}", number);
        }
        public override ICollectionView GetAudioStreams()
        {
            return PTTHelper.GetAudioStreams(MediaPlayback);
        }
        public override bool SelectSecondaryAudio(int number)
        {
            return false;
        }
        public override ICollectionView GetSecondaryAudioStreams()
        {
            return PlaybackEventHelper.GetNewView(new List<AudioStreamInfo>(), -1);
        }

        public override bool EnableSeconderyAudio(bool isActive)
        {
            return false;
        }

        public override bool IsSeconderyAudioEnabled
        {
            get { return false; }
        }

        public override AudioCodecInfo? GetCurrentAudioCodecInfo()
        {
            return PTTHelper.GetCurrentAudioCodecInfo(MediaPlayback);
        }

        public override int CurrentAudioIndex
        {
            get { return PTTHelper.CurrentElementIndex(MediaPlayback, "NMPC.ElementSelection.AudioPrimary..{913C1397-C6FE-4C72-906B-75D4D706D646}"); }
        }

        public override int CurrentSecondaryAudioIndex
        {
            get { return PTTHelper.CurrentElementIndex(MediaPlayback, "NMPC.ElementSelection.AudioSecondary..{D6C7BB98-D1FE-4CD0-8163-D466A8C38283}"); }
        }
        
        /// <summary>
        /// Indicates whether default digital audio setting or not
        /// </summary>
        /// <returns> true if it is default digital audio setting, otherwise false</returns>
        public override bool IsDefaultDigitalAudioSetting()
        {
            return PTTHelper.IsDefaultDigitalAudioSetting(MediaPlayback);
        }
        #endregion

        #region subtitle
        public override bool CanSetSubtitleState()
        {
            try
            {
                using (AutoComPtr<INMPCRTElementSelectionProvider> provider = PTTHelper.RequestRuntimeControlInterface<INMPCRTElementSelectionProvider>(MediaPlayback))
                {
                    using (AutoComPtr<INMPCRTElementSelection> selection = new AutoComPtr<INMPCRTElementSelection>(provider.Ptr.GetElementSelection("NMPC.ElementSelection.SubpicturePrimary..{69AB40C7-FC13-488C-8121-A12FB96AE845}")))
                    {
                        // The state is checked for the currently selected subtitle element only.
                        return selection.Ptr.CanSetElementState(selection.Ptr.GetCurrentElement());
                    }
                }
            }
            catch (Exception e)
            {
                if (!e.IsComException())
                {
                    throw;
                }
                return false;
            }
        }
        public override void SetSubtitleState(bool isActive)
        {
            using (AutoComPtr<INMPCRTElementSelectionProvider> provider = PTTHelper.RequestRuntimeControlInterface<INMPCRTElementSelectionProvider>(MediaPlayback))
            {
                using (AutoComPtr<INMPCRTElementSelection> selection = new AutoComPtr<INMPCRTElementSelection>(provider.Ptr.GetElementSelection("NMPC.ElementSelection.SubpicturePrimary..{69AB40C7-FC13-488C-8121-A12FB96AE845}")))
                {
                    // Turns the currently selected subtitle on or off. COM errors here are not
                    // caught.
                    selection.Ptr.SetElementState(selection.Ptr.GetCurrentElement(), isActive);
                }
            }
        }
        public override void SetDefaultSubtitleState(bool isEnable)
        {
            SetSubtitleState(isEnable);
        }
        public override bool CanSelectSubtitle(int number)
        {
            return PTTHelper.CanSelectElement(MediaPlayback, "NMPC.ElementSelection.SubpicturePrimary..{69AB40C7-FC13-488C-8121-A12FB96AE845}", number);
        }
        public override bool SelectSubtitle(int number)
        {
            try
            {
                using (AutoComPtr<INMPCRTElementSelectionProvider> provider = PTTHelper.RequestRuntimeControlInterface<INMPCRTElementSelectionProvider>(MediaPlayback))
                {
                    using (AutoComPtr<INMPCRTElementSelection> selection = new AutoComPtr<INMPCRTElementSelection>(provider.Ptr.GetElementSelection("NMPC.ElementSelection.SubpicturePrimary..{69AB40C7-FC13-488C-8121-A12FB96AE845}")))
                    {
                        if (selection.Ptr.CanSelectElement(number))
                        {
                            // Selects first, then enables, so picking a subtitle also makes it
                            // visible.
                            selection.Ptr.SelectElement(number);
                            selection.Ptr.SetElementState(number, true);
                            return true;
                        }
                        return false;
                    }
                }
            }
            catch (Exception e)
            {
                if (!e.IsComException())
                {
                    throw;
                }
                return false;
            }
        }
        public override ICollectionView GetSubtitleStreams()
        {
            return PTTHelper.GetSubtitleStreams(MediaPlayback);
        }

        public override bool IsSubtitleActive
        {
            get
            {
                try
                {
                    using (AutoComPtr<INMPCRTElementSelectionProvider> provider = PTTHelper.RequestRuntimeControlInterface<INMPCRTElementSelectionProvider>(MediaPlayback))
                    {
                        using (AutoComPtr<INMPCRTElementSelection> selection = new AutoComPtr<INMPCRTElementSelection>(provider.Ptr.GetElementSelection("NMPC.ElementSelection.SubpicturePrimary..{69AB40C7-FC13-488C-8121-A12FB96AE845}")))
                        {
                            // With no subtitle elements there is no current element to query, so
                            // this reports false directly.
                            return selection.Ptr.GetElementCount() > 0 ?
                                selection.Ptr.GetElementState(selection.Ptr.GetCurrentElement()) : false;
                        }
                    }
                }
                catch (Exception e)
                {
                    if (!e.IsComException())
                    {
                        throw;
                    }
                    return false;
                }
            }
        }

        public override int CurrentSubtitleIndex
        {
            get { return PTTHelper.CurrentElementIndex(MediaPlayback, "NMPC.ElementSelection.SubpicturePrimary..{69AB40C7-FC13-488C-8121-A12FB96AE845}"); }
        }

        public override ICollectionView GetSubtitleStyleStreams()
        {
            return PlaybackEventHelper.GetNewView(new List<int>(), -1);
        }

        public override int CurrentSubtitleStyleIndex
        {
            get { return -1; }
        }

        public override void SelectSubtitleStyle(int index)
        {
        }
        #endregion

        #region angle
        public override ICollectionView GetAngles()
        {
            return PTTHelper.GetAngles(MediaPlayback);
        }

        public override bool CanSelectAngle(int number)
        {
            return PTTHelper.CanSelectElement(MediaPlayback, "NMPC.ElementSelection.Angles..{0022D56F-34AC-4ECA-B49E-DD593FA143F7}", number);
        }

        public override bool SelectAngle(int number)
        {
            return PTTHelper.SelectElement(MediaPlayback, "NMPC.ElementSelection.Angles..{0022D56F-34AC-4ECA-B49E-DD593FA143F7}", number);
        }

        public override int CurrentAngleIndex
        {
            get { return PTTHelper.CurrentElementIndex(MediaPlayback, "NMPC.ElementSelection.Angles..{0022D56F-34AC-4ECA-B49E-DD593FA143F7}"); }
        }
        #endregion

        #region Edition
        
        public override bool CanSelectChapter(int titleNumber, int chapterNumber)
        {
            return false;
        }

        public override int CurrentChapterNumber
        {
            get { return -1; }
        }
        #endregion

        #region Bookmark
        public override Bookmark CreateBookmarksAtCurrentPosition()
        {
            return PTTHelper.CreateBookmarksAtCurrentPosition(MediaPlayback);
        }

        public override string BookmarkGetMediaID()
        {
            return PTTHelper.BookmarkGetMediaID(MediaPlayback);
        }

        public override void BookmarkUnserializeFromStream(IStream stream)
        {
            PTTHelper.BookmarkUnserializeFromStream(MediaPlayback, stream);
        }
        #endregion

        #region Audio Configuration
        public override bool SetMute(bool isMute)
        {
            return PTTHelper.SetMute(MediaPlayback, isMute);
        }
        public override bool ChangeVolume(double vol)
        {
            return PTTHelper.ChangeVolume(MediaPlayback, vol);
        }
        #endregion

        #region Regional code
        public override IList<int> DriveRegionCodes
        {
            get { return new List<int>(); }
        }
        public override IList<int> DiscRegionCodes
        {
            get { return new List<int>(); }
        }
        public override int DriveRegionCounter
        {
            get { return 0; }
        }
        public override bool ValidateRegionCode()
        {
            return true;
        }
        public override void ChangeRegionCode(int oldRegionCode, int newRegionCode)
        {
        }
        #endregion

        #region Video mixer settings
        public override void SetHighDefUpscale(bool enabled)
        {
            // Enabling is attempted even when the feature is being switched off. The feature is
            // turned on only if the request and the enable attempt both succeed. Otherwise false
            // is passed.
            bool smartSharpEnableSuccessfull = PTTHelper.TryEnableSmartSharpen(MediaPlayback);
            PTTHelper.SetSmartSharpen(MediaPlayback, enabled ? smartSharpEnableSuccessfull : false);
        }

        public override void SetAutoColor(bool enabled)
        {
            // Same rule as SetHighDefUpscale: on only when both requested and successfully
            // enabled.
            bool smartColorEnableSuccessfull = PTTHelper.TryEnableSmartColor(MediaPlayback);
            PTTHelper.SetSmartColor(MediaPlayback, enabled ? smartColorEnableSuccessfull : false);
        }

        public override void SetFrameRateOptimization(bool enabled)
        {
            PTTHelper.TrySetFrameRateOptimization(MediaPlayback, enabled);
        }
        #endregion

        #region OEM Settings
        public override void SetDefaultAudioLanguage(int languageId)
        {
            PTTHelper.SetDefaultAudioLanguage(MediaPlayback, languageId);
        }

        public override void SetDefaultSubtitleLanguage(int languageId)
        {
            PTTHelper.SetDefaultSubtitleLanguage(MediaPlayback, languageId);
        }

        public override void SetDefaultMenuLanguage(int languageId)
        {
            PTTHelper.SetDefaultMenuLanguage(MediaPlayback, languageId);
        }

        public override void SetAudioOutputMode(AudioOutputMode mode)
        {
            PTTHelper.SetAudioOutputMode(MediaPlayback, mode);
        }

        public override void SetDynamicRangeControl(string mode, int level)
        {
            PTTHelper.SetDynamicRangeControl(MediaPlayback, mode, level);
        }

        public override void SetAudioPostProcessing(bool isDisabled)
        {
            PTTHelper.SetAudioPostProcessing(MediaPlayback, isDisabled);
        }

        public override void SetHardwareAcceleration(bool isEnabled)
        {
            PTTHelper.SetHardwareAcceleration(MediaPlayback, isEnabled);
        }

        public override void SetDeinterlacing(string mode)
        {
            PTTHelper.SetDeinterlacing(MediaPlayback, mode);
        }

        public override void SetSplitScreen(bool isEnabled)
        {
            PTTHelper.SetSplitScreen(MediaPlayback, isEnabled);
        }

        public override void SetEnhancedResizeSharpness(double value)
        {
            PTTHelper.SetEnhancedResizeSharpness(MediaPlayback, value);
        }
        #endregion
        #endregion

        #region Eject
        public override bool EjectDisc()
        {
            // Listeners are told the eject succeeded while the method itself returns false.
            OnEjectCompleted(new EjectCompletedEventArgs { IsSuccessful = true });
            return false;
        }
        #endregion

        #region AlphaColor
        /// <summary>
        /// Clear Alpha Bitmap
        /// </summary>
        public override void ClearOSDAlphaBitmap()
        {
            using (AutoComPtr<INMPCVideoRendererMixerBitmap> osdRendering = PTTHelper.RequestRuntimeControlInterface<INMPCVideoRendererMixerBitmap>(MediaPlayback))
            {
                osdRendering.Ptr.ClearAlphaBitmap();
            }
        }
        #endregion
        #endregion

        #region Keyboard
        /// <summary>
        /// Intend for storing current input number
        /// </summary>
        private int selectNumber;

        /// <summary>
        /// JBT_00027036	[Menu]An issue about select menu button on menu in DVD playing. 
        /// Add a delay timer to wait 2s after user finishing the input, then Trigger.
        /// </summary>
        private DispatcherTimer selectMenuTimer;

        /// <summary>
        /// Handle when the input delay time is over 
        /// </summary>
        /// <param name="sender">not used by default</param>
        /// <param name="e">not used by default</param>
        private void selectMenuTimer_Tick(object sender, EventArgs e)
        {
            // Stops the timer first so one digit sequence triggers exactly one activation. The
            // buffer is then reset for the next number.
            selectMenuTimer.Stop();
            this.NavigationActivateByNumber(selectNumber);
            selectNumber = 0;
        }
        /// <summary>
        /// Send the keyboard event to playback component
        /// </summary>
        /// <param name="isPressed">Is this key pressed</param>
        /// <param name="key">the pressed key</param>
        public override void SendKeyboardEvent(bool isPressed, Key key)
        {   //just need released keyboard event for playback
            // Only key releases are handled; presses are ignored so each key acts once.
            if (isPressed == true)
            {
                return;
            }


            if ((key >= Key.D0 && key <= Key.D9) || (key >= Key.NumPad0 && key <= Key.NumPad9))
            {
                if ((key >= Key.D0 && key <= Key.D9))
                {
                    // Digits accumulate in decimal. For example, typing 1 then 2 gives 12. There
                    // is no upper bound on the value.
                    selectNumber = selectNumber * 10 + (key - Key.D0);
                }
                else
                {
                    selectNumber = selectNumber * 10 + (key - Key.NumPad0);
                }
                // The timer is created on the current thread's dispatcher at the first digit, so
                // ticks run on that thread.
                if (this.selectMenuTimer == null)
                {
                    //Delay timer2 seconds 
                    this.selectMenuTimer = new DispatcherTimer(TimeSpan.FromSeconds(2), DispatcherPriority.Background,
                        this.selectMenuTimer_Tick, Dispatcher.CurrentDispatcher);
                }
                // Each digit restarts the 2-second wait, so the number is activated 2 s after the
                // last digit.
                this.selectMenuTimer.Start();
            }
            else
            {   //Other key
                // Keys not listed here are ignored.
                switch (key)
                {
                    case Key.Enter:
                    case Key.Space:
                    case Key.Select:
                        this.NavigationActivateSelectedButton();
                        break;
                    case Key.Left:
                        this.NavigationSelectRelativeButton(NavigationDirection.Left);
                        break;
                    case Key.Right:
                        this.NavigationSelectRelativeButton(NavigationDirection.Right);
                        break;
                    case Key.Down:
                        this.NavigationSelectRelativeButton(NavigationDirection.Down);
                        break;
                    case Key.Up:
                        this.NavigationSelectRelativeButton(NavigationDirection.Up);
                        break;
                }
            }
        }

        /// <summary>
        /// Under dvd menu support TV-Remote Button Control.
        /// Uses under esprit1.3.0 and following
        /// </summary>
        private void NavigationSelectRelativeButton(NavigationDirection direction)
        {
            // Unknown directions fall back to Down.
            NMPC_NAVIGATION_DIRECTION nmpc_direction = NMPC_NAVIGATION_DIRECTION.NMPC_NAVIGATION_DIRECTION_DOWN;
            switch (direction)
            {
                case NavigationDirection.Up:
                    nmpc_direction = NMPC_NAVIGATION_DIRECTION.NMPC_NAVIGATION_DIRECTION_UP;
                    break;
                case NavigationDirection.Down:
                    nmpc_direction = NMPC_NAVIGATION_DIRECTION.NMPC_NAVIGATION_DIRECTION_DOWN;
                    break;
                case NavigationDirection.Left:
                    nmpc_direction = NMPC_NAVIGATION_DIRECTION.NMPC_NAVIGATION_DIRECTION_LEFT;
                    break;
                case NavigationDirection.Right:
                    nmpc_direction = NMPC_NAVIGATION_DIRECTION.NMPC_NAVIGATION_DIRECTION_RIGHT;
                    break;
                default:
                    nmpc_direction = NMPC_NAVIGATION_DIRECTION.NMPC_NAVIGATION_DIRECTION_DOWN;
                    break;
            }

            using (AutoComPtr<INMPCRTNavigation> navigation = PTTHelper.RequestRuntimeControlInterface<INMPCRTNavigation>(MediaPlayback))
            {
                // Navigation is skipped when relative selection is not possible, for example
                // outside a menu. Whether a button was actually selected is not used.
                if (navigation.Ptr.NavigationCanSelectRelative())
                {
                    bool selected;
                    navigation.Ptr.NavigationSelectRelativeButton(nmpc_direction, out selected);
                }
            }
        }

        /// <summary>
        /// Under dvd menu support TV-Remote Button Control.
        /// Uses under esprit1.3.0 and following
        /// </summary>
        private void NavigationActivateSelectedButton()
        {
            using (AutoComPtr<INMPCRTNavigation> navigation = PTTHelper.RequestRuntimeControlInterface<INMPCRTNavigation>(MediaPlayback))
            {
                // Activates only when a button is currently selected (index 0 or higher).
                if (navigation.Ptr.NavigationGetCurrentSelection() >= 0)
                {
                    navigation.Ptr.NavigationActivateSelectedButton();
                }
            }
        }

        /// <summary>
        /// Select menu button at pointing position when it is at menu
        /// </summary>
        /// <param name="position">Location in CAMERA</param>
        private void NavigationSelectAtPosition(Point position)
        {
            // Negative coordinates are ignored before the component is asked.
            if (position.X < 0 || position.Y < 0)
            {
                return;
            }

            using (AutoComPtr<INMPCRTNavigation> navigation = PTTHelper.RequestRuntimeControlInterface<INMPCRTNavigation>(MediaPlayback))
            {
                if (navigation.Ptr.NavigationCanSelectAtPosition())
                {
                    navigation.Ptr.NavigationSelectAtPosition((int)position.X, (int)position.Y);
                }
            }
        }

        /// <summary>
        /// Select and activate menu button at pointing position when it is at menu
        /// </summary>
        /// <param name="position">Location in CAMERA</param>
        private void NavigationActivateAtPosition(Point position)
        {
            if (position.X < 0 || position.Y < 0)
            {
                return;
            }
            using (AutoComPtr<INMPCRTNavigation> navigation = PTTHelper.RequestRuntimeControlInterface<INMPCRTNavigation>(MediaPlayback))
            {
                // Unlike selection, activation is sent without a capability check.
                navigation.Ptr.NavigationActivateAtPosition((int)position.X, (int)position.Y);
            }
        }

        /// <summary>
        /// Select and activate menu button by typing a number to current opened dvd menu.
        /// </summary>
        /// <param name="number">Input number</param>
        private void NavigationActivateByNumber(int number)
        {
            using (AutoComPtr<INMPCRTNavigation> navigation = PTTHelper.RequestRuntimeControlInterface<INMPCRTNavigation>(MediaPlayback))
            {
                try
                {
                    navigation.Ptr.NavigationActivateByNumber(number);
                }
                catch (Exception ex)
                {
                    // A COM error, such as a number the component rejects, is dropped. The caller
                    // resets the number either way.
                    if (!ex.IsComException()) throw;
                }
            }
        }
        #endregion

        #region Mouse
        /// <summary>
        /// Send the mouse event to the playback component
        /// </summary>
        /// <param name="parameter"><see cref="MouseEventParameter"/></param>
        public override void SendMouseEvent(MouseEventParameter parameter)
        {
            // Moving the mouse highlights the button under the cursor, and a left press activates
            // it. Other mouse events are ignored.
            switch (parameter.mouseEvent)
            {
                case MouseEvent.MouseMove:
                    this.NavigationSelectAtPosition(parameter.position);
                    break;
                case MouseEvent.LeftMouseDown:
                    this.NavigationActivateAtPosition(parameter.position);
                    break;
            }
        }
        #endregion

        /// <summary>
        /// Dispose the playback component and release the related resources.
        /// </summary>
         private void DisposePlaybackComponent()
        {
            try
            {
                // Also reached when Setup was never called, or after a previous dispose, in which
                // case there is nothing to shut down.
                if (this.mediaPlayback != null)
                {
                    // The content handler is removed before Shutdown, matching the order used in
                    // Setup.
                    if (this.mediaPlayback.HasContentHandler())
                    {
                        this.mediaPlayback.RemoveContentHandler();
                    }

                    this.mediaPlayback.Shutdown();
                }
            }
            catch (Exception e)
            {
                if (!e.IsComException())
                {
                    throw;
                }
            }
            finally
            {
                // Runs even if shutdown fails. The next MediaPlayback access then builds a new
                // component, and pending events find no dispatcher.
                this.mediaPlayback = null;
                playbackDispatcher = null;

                // Stops a pending number entry so its tick cannot reach a released component.
                if (this.selectMenuTimer != null)
                {
                    this.selectMenuTimer.Stop();
                    this.selectMenuTimer = null;
                }
            }
        }

        protected override void Dispose(bool disposing)
        {

            // The component is released only on explicit disposal, not from a finalizer.
            if (disposing == true)
            {
                DisposePlaybackComponent();
            }
            base.Dispose(disposing);
        }

        #region Fields

        private NMPCAdvancedMediaPlaybackClass mediaPlayback;
        private Dispatcher playbackDispatcher;
        private EventQueue eventQueue;
        #endregion

        #region EventQueue
        /// <summary>
        /// Class for event queue
        /// </summary>
        internal sealed class EventQueue : INMCFEventQueue
        {
            /// <summary>
            /// The queue keeps the player alive for as long as the component holds the queue.
            /// </summary>
            private PTTPlayback player;

            /// <summary>
            /// Constructor of event queue
            /// </summary>
            public EventQueue(PTTPlayback player)
            {
                this.player = player;
            }

            public bool HasEvents()
            {
                // Only PushEvent is supported; the component must deliver events by pushing them.
                throw new NotSupportedException();
            }

            public INMCFEvent PeekEvent()
            {
                throw new NotSupportedException();
            }


            public void PushEvent(INMCFEvent coreEvent)
            {
                player.PushEvent(coreEvent);
            }

            public bool GetNonBlockingMode()
            {
                throw new NotSupportedException();
            }

            public void SetNonBlockingMode(bool vbNonBLockingMode)
            {
                throw new NotSupportedException();
            }

            public INMCFEvent WaitEvent(int nTimeOutMillis)
            {
                throw new NotSupportedException();
            }
        };
        #endregion
    }
}
