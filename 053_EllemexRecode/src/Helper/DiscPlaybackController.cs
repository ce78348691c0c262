/*
 * Drives disc playback on top of the generic playback controller and adds a pin position and a
 * deferred seek. PauseForSeeking sets the seeking flag. While that flag is set, writes to Position
 * only record the target and raise a change notice. ActionAfterSeeking then clears the flag and
 * makes one real seek to the last recorded target. While pin synchronization is on,
 * OnPositionChanged copies Position into PinPosition, and Play starts a new source at PinPosition.
 */
using Ellemex.Framework.Toolkit;
using Ellemex.Framework.Wpf;
using Ellemex.Recode.CommonContracts;
using System;
using System.Diagnostics;

namespace Ellemex.Recode.Helper
{
    public sealed class DiscPlaybackController : GenericPlaybackController
    {
        #region Fields

        TimeSpan pinPosition;

        #endregion

        #region Constructor

        public DiscPlaybackController(
            RenderingTargetType renderingType = RenderingTargetType.WinHandle,
            double volume = 1.0, bool isMuted = false)
            : base(renderingType, volume, isMuted)
        {
            IsPinPositionSynchronized = true;
        }

        #endregion

        #region Properties

        public override TimeSpan Position
        {
            // During a seek the getter reports the pending target, so bindings show where the user
            // is dragging rather than the paused player's position.
            get { return _isSeeking ? _currentSeekPosition : MediaPlayer.Position; }
            set
            {
                if (_isSeeking)
                {
                    _currentSeekPosition = value;
                    Logger.Debug("Seeking to Position: " + _currentSeekPosition);
                    ReportPropertyChanged("Position");
                }
                else
                {
                    _currentSeekPosition = value;
                    MediaPlayer.Seek(value);
                }
            }
        }
        public TimeSpan PinPosition 
        {
            get { return pinPosition; }
            set 
            {
                // The equality check stops repeated position updates carrying the same value from
                // raising PinPosition notifications.
                if (pinPosition != value)
                {
                    pinPosition = value;
                    ReportPropertyChanged("PinPosition");
                }
            }
        }
        /// <summary>
        /// When false, OnPositionChanged leaves PinPosition alone so it can hold a value apart from
        /// playback; the constructor and Play both set it back to true.
        /// </summary>
        public bool IsPinPositionSynchronized { get; set; }

        #endregion

        #region Protected Members

        protected override System.Collections.Generic.IEnumerable<double> SpeedCycle
        {
            get
            {
                return new double[] { -3, 1, 3 };
            }
        }

        #endregion

        #region IPlaybackController Members

        private bool _isSeeking = false;
        /// <summary>
        /// The flag is set even when nothing is playing; the return value only tells the caller
        /// whether this call paused playback, so the caller knows whether to resume.
        /// </summary>
        public override bool PauseForSeeking()
        {
            _isSeeking = true;
            if (
                 MediaPlayerState == MediaPlayerState.Play)
            {
                Pause();
                return true;
            }

            return false;
        }

        public void ActionAfterSeeking()
        {
            _isSeeking = false; 

            // The flag must be cleared first so the setter takes the branch that calls
            // MediaPlayer.Seek; in the other order the target would just be stored again and no
            // seek would happen.
            Position = _currentSeekPosition;
        }

        #endregion



        #region GenericPlaybackController Members

        protected override void OnPositionChanged()
        {
            base.OnPositionChanged();
            if (IsPinPositionSynchronized)
            {
                PinPosition = Position;
            }
        }

        protected override void Play(IMediaSource item)
        {
            if (false == SetItem(item))
                return;

            IsPinPositionSynchronized = true;
            // Resumes in place only when paused on the same source; in any other case it starts
            // currentSource from its URI at PinPosition, honoring StartPaused.
            if (IsPaused && currentSource == CurrentItem)
            {
                MediaPlayer.Play();
            }
            else
            {
                MediaPlayer.Play(
                    currentSource.Uri,
                    "NMPC.SourceType.DVD..{4B4113EC-4603-4b89-BE65-F2DD971D15ED}",
                    PinPosition,
                    StartPaused);
            }
        }
        #endregion

        protected override bool IsVideoController
        {
            get { return false; }
        }
    }
}
