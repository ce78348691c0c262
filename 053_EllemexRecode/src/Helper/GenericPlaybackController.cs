using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using Ellemex.Recode.CommonContracts;

namespace Ellemex.Recode.Helper
{
    /// <summary>
    /// Plays media sources through a MediaPlayer of the native playback engine and keeps the
    /// playing, paused, stopped and error states of the controller in step with the player.
    /// Files and Blu-ray titles are played by this controller itself; DVDs by DiscPlaybackController.
    /// </summary>
    public class GenericPlaybackController : PlaybackController
    {
        protected IMediaSource currentSource;
        protected TimeSpan _currentSeekPosition;
        private double _volume;
        private bool _mute;

        public GenericPlaybackController(RenderingTargetType renderingType = RenderingTargetType.WinHandle,
            double volume = 1.0, bool isMuted = false)
            : base(renderingType)
        {
            _volume = volume;
            _mute = isMuted;
            MediaPlayer = new MediaPlayer();
            MediaPlayer.StateChanged += OnMediaPlayerStateChanged;
        }

        public MediaPlayer MediaPlayer { get; private set; }

        public MediaPlayerState MediaPlayerState
        {
            get { return MediaPlayer.State; }
        }

        /// <summary>
        /// Whether a source starts paused after its first picture.
        /// </summary>
        public bool StartPaused { get; set; }

        public virtual TimeSpan Position
        {
            get { return MediaPlayer.Position; }
            set
            {
                _currentSeekPosition = value;
                MediaPlayer.Seek(value);
                OnPositionChanged();
            }
        }

        public TimeSpan Duration
        {
            get { return MediaPlayer.Duration; }
        }

        public double Volume
        {
            get { return _volume; }
            set
            {
                _volume = value;
                ReportPropertyChanged("Volume");
            }
        }

        public bool Mute
        {
            get { return _mute; }
            set
            {
                _mute = value;
                ReportPropertyChanged("Mute");
            }
        }

        protected override IEnumerable<double> SpeedCycle
        {
            get { return new double[] { 1 }; }
        }

        /// <summary>
        /// Whether the controller plays video files (a disc controller plays discs).
        /// </summary>
        protected virtual bool IsVideoController
        {
            get { return true; }
        }

        /// <summary>
        /// Plays the first of the sources.
        /// </summary>
        public void Play(IEnumerable<IMediaSource> mediaSources)
        {
            var source = mediaSources == null ? null : mediaSources.FirstOrDefault();
            if (source != null)
            {
                Play(source);
            }
        }

        protected virtual void Play(IMediaSource item)
        {
            bool resume = IsPaused && currentSource == item;
            if (!SetItem(item))
            {
                return;
            }
            if (resume)
            {
                MediaPlayer.Play();
            }
            else
            {
                MediaPlayer.Play(currentSource.Uri, SourceTypeOf(currentSource), TimeSpan.Zero, StartPaused);
            }
        }

        /// <summary>
        /// Makes the item the current source; false when there is nothing to play.
        /// </summary>
        protected bool SetItem(IMediaSource item)
        {
            if (item == null || item.Uri == null)
            {
                return false;
            }
            currentSource = item;
            CurrentItem = item;
            return true;
        }

        /// <summary>
        /// Resumes the source that is paused.
        /// </summary>
        public void Play()
        {
            MediaPlayer.Play();
        }

        public void Pause()
        {
            MediaPlayer.Pause();
        }

        public void Stop()
        {
            MediaPlayer.Stop();
            CurrentItem = null;
        }

        /// <summary>
        /// Pauses a playing source while the position is dragged; true when it was playing.
        /// </summary>
        public virtual bool PauseForSeeking()
        {
            if (MediaPlayerState == MediaPlayerState.Play)
            {
                Pause();
                return true;
            }
            return false;
        }

        /// <summary>
        /// Selects the title to play; the source's own title order is followed when it is not
        /// shown yet.
        /// </summary>
        public void SelectTitle(IMediaItem title, bool startPlaying)
        {
            if (title == null || currentSource == null)
            {
                return;
            }
            MediaPlayer.Play(currentSource.Uri, SourceTypeOf(currentSource), TimeSpan.Zero, !startPlaying);
        }

        /// <summary>
        /// Puts the video picture into the panel; the plain playback engine draws none.
        /// </summary>
        public void MoveRenderingSurfaceTo(Panel panel)
        {
        }

        private static string SourceTypeOf(IMediaSource source)
        {
            switch (source.SourceType)
            {
                case MediaSourceType.DVD:
                    return "NMPC.SourceType.DVD..{4B4113EC-4603-4b89-BE65-F2DD971D15ED}";
                case MediaSourceType.BD:
                case MediaSourceType.AVCHD:
                    return "NMPC.SourceType.BD";
                default:
                    return "NMPC.SourceType.File";
            }
        }

        private void OnMediaPlayerStateChanged(object sender, EventArgs e)
        {
            Dispatcher.BeginInvoke(new Action(() =>
            {
                var state = MediaPlayer.State;
                IsStarting = state == MediaPlayerState.Starting;
                IsPlaying = state == MediaPlayerState.Play;
                IsPaused = state == MediaPlayerState.Pause;
                IsStopped = state == MediaPlayerState.Stop || state == MediaPlayerState.Error;
                IsInErrorState = state == MediaPlayerState.Error;
                ReportPropertyChanged("Duration");
            }));
        }
    }
}
