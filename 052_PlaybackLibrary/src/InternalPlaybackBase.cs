/*
 * Defines what every player implements: window and rendering setup, playback, menus and titles,
 * stream and angle selection, bookmarks, region codes, and audio and video settings. The base
 * class stores only the rendering target type and the ejection flag. Derived players call
 * ReportPlaybackEvent and OnEjectCompleted, which raise PlaybackEvent and EjectCompleted
 * synchronously on the calling thread. Either path can set IsEjected, and this class never clears
 * it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.InteropServices.ComTypes;
using System.Windows.Input;
using Size = System.Windows.Size;

namespace PlaybackLibrary
{
    /// <summary>
    /// The base of the players a <see cref="PlaybackBuilder"/> builds for a disc type. A player is
    /// created, set up, used and disposed on the playback thread, and reports what happens through
    /// <see cref="PlaybackEvent"/> and <see cref="EjectCompleted"/>.
    /// </summary>
    internal abstract class InternalPlaybackBase : DisposableObject
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="InternalPlaybackBase"/> class.
        /// </summary>
        /// <param name="type">The type to be used to render the output video.</param>
        protected InternalPlaybackBase(RenderingTargetType type)
        {
            // The setter is private and this is its only use, so the target type is fixed for the
            // player's lifetime.
            this.TargetType = type;
        }

        #region Events and state

        /// <summary>
        /// Occurs when the player reports an event.
        /// </summary>
        public event EventHandler<PlaybackEventArgs> PlaybackEvent;

        /// <summary>
        /// Occurs when an eject request of this player is handled.
        /// </summary>
        public event EventHandler<EjectCompletedEventArgs> EjectCompleted;

        /// <summary>
        /// Gets the type used to render the output video.
        /// </summary>
        public RenderingTargetType TargetType { get; private set; }

        /// <summary>
        /// Gets whether the disc of this player has been ejected.
        /// </summary>
        public bool IsEjected { get; private set; }

        /// <summary>
        /// Reports an event to the listeners of <see cref="PlaybackEvent"/>.
        /// </summary>
        protected void ReportPlaybackEvent(PlaybackEventCode code)
        {
            // The flag is set before listeners run, so a handler that reads IsEjected already sees
            // true.
            if (code == PlaybackEventCode.Ejected)
            {
                IsEjected = true;
            }

            // Copying the delegate to a local keeps a concurrent unsubscribe from nulling it
            // between the check and the call. Unlike BeginReportPropertyChanged, nothing is queued
            // on the Dispatcher here.
            var handler = PlaybackEvent;
            if (handler != null)
            {
                handler(this, new PlaybackEventArgs { eventCode = code });
            }
        }

        /// <summary>
        /// Reports a handled eject request to the listeners of <see cref="EjectCompleted"/>.
        /// </summary>
        protected virtual void OnEjectCompleted(EjectCompletedEventArgs e)
        {
            // A failed eject leaves IsEjected unchanged.
            if (e.IsSuccessful)
            {
                IsEjected = true;
            }

            // This method is virtual, so an override that does not call the base skips both the
            // flag and the event.
            var handler = EjectCompleted;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        #endregion

        #region Setup and rendering

        /// <summary>
        /// Everything from here on is abstract, so each player type supplies it. The only
        /// exceptions are the two OSD methods below, which default to drawing nothing.
        /// </summary>
        public abstract PlaybackErrorCode Setup(IntPtr referenceWnd, Uri uri, MediaDiscType sourceType, double startPosition);
        public abstract void Terminate();
        public abstract void SetDisplayArea(int x, int y, int width, int height);
        public abstract void SetTarget(IntPtr targetWindow);
        public abstract void SetReferenceResolution(Size resolution);
        /// <summary>
        /// These notifications return nothing, so the base class cannot tell whether the player
        /// acted on a window change.
        /// </summary>
        public abstract void DisplayChanged();
        public abstract void NotifyRepaintWindow(IntPtr userData);
        public abstract void NotifyWindowPositionChanged();
        public abstract void NotifyResizeWindow();
        /// <summary>
        /// Rendering modes are plain strings: GetRenderingModes lists them, and
        /// SetCurrentRenderingMode takes one of them.
        /// </summary>
        public abstract IEnumerable<string> GetRenderingModes();
        public abstract void SetCurrentRenderingMode(string mode);
        public abstract string GetCurrentMode();
        public abstract void UseNonLinearStretch(bool isNonLinearStretch);

        /// <summary>
        /// Draws an on-screen-display bitmap over the video. This player has no mixer to draw
        /// into, so nothing is drawn.
        /// </summary>
        public virtual void SetOSDAlphaBitmap(IntPtr hdcOsd, RectangleF destinationRectangle, Rectangle sourceRectangle, float alpha)
        {
        }

        /// <summary>
        /// Updates the on-screen-display bitmap. This player has no mixer to draw into, so nothing
        /// is drawn.
        /// </summary>
        public virtual void UpdateOSDAlphaBitmap(IntPtr hdcOsd, RectangleF destinationRectangle, Rectangle sourceRectangle, float alpha)
        {
        }

        /// <summary>
        /// Clearing has no default, unlike drawing and updating, so every player must implement it
        /// even if it never draws.
        /// </summary>
        public abstract void ClearOSDAlphaBitmap();

        #endregion

        #region Playback

        /// <summary>
        /// The base class keeps no playback state, so each of these answers comes from the derived
        /// player.
        /// </summary>
        public abstract bool IsPlaying();
        public abstract bool IsPaused();
        public abstract bool IsStopped();
        public abstract void StartPlayback();
        public abstract void PlayIgnorePlaybackStatus();
        public abstract void Play();
        public abstract void Pause();
        public abstract void Stop();
        public abstract void StopTitle();
        public abstract bool CanPlay();
        public abstract bool CanPause();
        public abstract bool CanStop();
        /// <summary>
        /// Duration and Position are TimeSpans. GetSeekRange returns its two bounds together
        /// through out parameters, with a bool result.
        /// </summary>
        public abstract TimeSpan Duration { get; }
        public abstract TimeSpan Position { get; set; }
        public abstract bool CanSeek();
        public abstract bool GetSeekRange(out TimeSpan min, out TimeSpan max);
        /// <summary>
        /// The requested speed is passed to CanSetSpeed, so a player can accept some speeds and
        /// refuse others.
        /// </summary>
        public abstract bool CanSetSpeed(double value);
        public abstract bool SetSpeed(double value, bool isCallPlay);
        public abstract double Speed { get; }
        public abstract bool CanForward();
        public abstract bool CanBackward();
        /// <summary>
        /// The bool returned here does not touch IsEjected. Only an Ejected event or a successful
        /// OnEjectCompleted sets it.
        /// </summary>
        public abstract bool EjectDisc();

        #endregion

        #region Menus, titles and chapters

        public abstract bool IsMenuActive();
        public abstract bool Resume();
        public abstract void StillOff();
        public abstract bool CanSelectRootMenu { get; }
        public abstract bool CanSelectTitleMenu { get; }
        public abstract void GoToRootMenu();
        public abstract void GoToTitleMenu();
        public abstract bool CanResume { get; }
        public abstract bool IsRootMenuExisting();
        public abstract bool IsTitleMenuExisting();
        /// <summary>
        /// Titles, streams, subtitle styles and angles are returned as ICollectionView, which WPF
        /// can bind to directly.
        /// </summary>
        public abstract ICollectionView GetTitles();
        public abstract int CurrentTitleNumber { get; }
        public abstract int CurrentChapterNumber { get; }
        public abstract bool CanSelectTitle(int index);
        /// <summary>
        /// A chapter is checked together with its title. ImplementSelectionChange also takes a long
        /// position, not the TimeSpan used by Position.
        /// </summary>
        public abstract bool CanSelectChapter(int titleNumber, int chapterNumber);
        public abstract void ImplementSelectionChange(int titleNumber, int chapterNumber, long position);
        public abstract bool CanNext();
        public abstract bool CanPrevious();
        public abstract void Next();
        public abstract void Previous();
        /// <summary>
        /// A key press and its release arrive as separate calls, told apart by isPressed.
        /// </summary>
        public abstract void SendKeyboardEvent(bool isPressed, Key key);
        public abstract void SendMouseEvent(MouseEventParameter parameter);

        #endregion

        #region Streams and angles

        public abstract ICollectionView GetVideoStreams();
        public abstract bool SelectVideo(int nNumber);
        /// <summary>
        /// The "Secondery" spelling is part of these member names, and callers must use it.
        /// </summary>
        public abstract ICollectionView GetSeconderyVideoStreams();
        public abstract bool SelectSeconderyVideo(int number);
        public abstract bool EnableSeconderyVideo(bool isActive);
        public abstract bool IsSeconderyVideoEnabled { get; }
        public abstract int CurrentVideoIndex { get; }
        public abstract int CurrentSecondaryVideoIndex { get; }
        /// <summary>
        /// The current video stream info and audio codec info are nullable, so a player can answer
        /// null when it has none.
        /// </summary>
        public abstract VideoStreamInfo? GetCurrentVideoStreamInfo();
        public abstract Size GetVideoResolution();
        /// <summary>
        /// Audio, subtitles and angles each pair a CanSelect query with a Select call that returns
        /// whether the selection took effect.
        /// </summary>
        public abstract bool CanSelectAudio(int number);
        public abstract bool SelectAudio(int number);
        public abstract ICollectionView GetAudioStreams();
        public abstract bool SelectSecondaryAudio(int number);
        public abstract ICollectionView GetSecondaryAudioStreams();
        public abstract bool EnableSeconderyAudio(bool isActive);
        public abstract bool IsSeconderyAudioEnabled { get; }
        public abstract AudioCodecInfo? GetCurrentAudioCodecInfo();
        public abstract int CurrentAudioIndex { get; }
        public abstract int CurrentSecondaryAudioIndex { get; }
        public abstract bool IsDefaultDigitalAudioSetting();
        public abstract bool CanSetSubtitleState();
        public abstract void SetSubtitleState(bool isActive);
        /// <summary>
        /// The subtitle state for the current playback and the default state are set by separate
        /// calls.
        /// </summary>
        public abstract void SetDefaultSubtitleState(bool isEnable);
        public abstract bool CanSelectSubtitle(int number);
        public abstract bool SelectSubtitle(int number);
        public abstract ICollectionView GetSubtitleStreams();
        public abstract bool IsSubtitleActive { get; }
        public abstract int CurrentSubtitleIndex { get; }
        public abstract ICollectionView GetSubtitleStyleStreams();
        public abstract int CurrentSubtitleStyleIndex { get; }
        public abstract void SelectSubtitleStyle(int index);
        public abstract ICollectionView GetAngles();
        public abstract bool CanSelectAngle(int number);
        public abstract bool SelectAngle(int number);
        public abstract int CurrentAngleIndex { get; }

        #endregion

        #region Bookmarks and region codes

        /// <summary>
        /// BookmarkUnserializeFromStream takes a COM IStream, so a .NET stream can be passed in
        /// through ComIStreamWrapper.
        /// </summary>
        public abstract Bookmark CreateBookmarksAtCurrentPosition();
        public abstract string BookmarkGetMediaID();
        public abstract void BookmarkUnserializeFromStream(IStream stream);
        /// <summary>
        /// Region codes come as lists for both drive and disc. ChangeRegionCode takes the old code
        /// as well as the new one.
        /// </summary>
        public abstract IList<int> DriveRegionCodes { get; }
        public abstract IList<int> DiscRegionCodes { get; }
        public abstract int DriveRegionCounter { get; }
        public abstract bool ValidateRegionCode();
        public abstract void ChangeRegionCode(int oldRegionCode, int newRegionCode);

        #endregion

        #region Audio and video settings

        /// <summary>
        /// Mute and volume changes report success as a bool. The volume is a double.
        /// </summary>
        public abstract bool SetMute(bool isMute);
        public abstract bool ChangeVolume(double vol);
        public abstract void SetHighDefUpscale(bool enabled);
        public abstract void SetAutoColor(bool enabled);
        public abstract void SetFrameRateOptimization(bool enabled);
        /// <summary>
        /// Default languages are passed as int ids, while AudioStreamInfo carries its language id
        /// as a string.
        /// </summary>
        public abstract void SetDefaultAudioLanguage(int languageId);
        public abstract void SetDefaultSubtitleLanguage(int languageId);
        public abstract void SetDefaultMenuLanguage(int languageId);
        public abstract void SetAudioOutputMode(AudioOutputMode mode);
        /// <summary>
        /// Dynamic range control pairs a mode string with an int level.
        /// </summary>
        public abstract void SetDynamicRangeControl(string mode, int level);
        public abstract void SetAudioPostProcessing(bool isDisabled);
        public abstract void SetHardwareAcceleration(bool isEnabled);
        public abstract void SetDeinterlacing(string mode);
        public abstract void SetSplitScreen(bool isEnabled);
        public abstract void SetEnhancedResizeSharpness(double value);

        #endregion
    }
}
