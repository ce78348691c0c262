using System;
using System.Runtime.InteropServices;
using Ellemex.Framework.Toolkit;
using Ellemex.Recode.ViewModels;
using NMPlaybackComponentLib;

namespace Ellemex.Recode.Helper
{
    /// <summary>
    /// The player of the native playback engine (NMPlaybackComponentLib) for one rendering surface.
    /// Play sets the engine up for a source and reports the setup; when the engine cannot be set up
    /// (it is not installed, or the source cannot be opened) the player goes to the Error state.
    /// </summary>
    public class MediaPlayer
    {
        private NMPCAdvancedMediaPlaybackClass _playback;
        private INMPCRTPlayback _runtime;

        public event EventHandler<MediaPlayerSetupEventArgs> Setup;
        public event EventHandler<PlaybackSkipToTitleEventArgs> PlaybackSkipToTitle;
        public event EventHandler StateChanged;

        public MediaPlayerState State { get; private set; }

        public TimeSpan Position { get; private set; }

        public TimeSpan Duration { get; private set; }

        /// <summary>
        /// Sets the engine up for the source at the uri (sourceType names the engine's source type)
        /// and starts it at the given position, paused when asked.
        /// </summary>
        public void Play(Uri uri, string sourceType, TimeSpan position, bool startPaused)
        {
            SetState(MediaPlayerState.Starting);
            try
            {
                _playback = new NMPCAdvancedMediaPlaybackClass();
                var factory = new NMPCMediaSourceFactoryClass();
                var source = factory.CreateGenericMediaSource();
                var fileSource = source as INMPCGenericFileSource;
                if (fileSource != null)
                {
                    fileSource.SetFileUri(uri.LocalPath);
                }
                _playback.CreateContentHandler(source, null);
                _runtime = _playback.RequestRuntimeControlInterface(typeof(INMPCRTPlayback).GUID) as INMPCRTPlayback;
                var setup = Setup;
                if (setup != null)
                {
                    setup(this, new MediaPlayerSetupEventArgs());
                }
                Seek(position);
                Play();
                if (startPaused)
                {
                    Pause();
                }
            }
            catch (COMException ex)
            {
                Logger.Error("Playback of " + sourceType + " failed", ex);
                _playback = null;
                _runtime = null;
                SetState(MediaPlayerState.Error);
            }
        }

        /// <summary>
        /// Resumes the source that is set up.
        /// </summary>
        public void Play()
        {
            if (_runtime == null)
            {
                return;
            }
            _runtime.Play();
            SetState(MediaPlayerState.Play);
        }

        public void Pause()
        {
            if (_runtime == null)
            {
                return;
            }
            _runtime.Pause();
            SetState(MediaPlayerState.Pause);
        }

        public void Stop()
        {
            if (_runtime != null)
            {
                _runtime.Stop();
            }
            _runtime = null;
            _playback = null;
            SetState(MediaPlayerState.Stop);
        }

        public void Seek(TimeSpan position)
        {
            var seeking = _playback == null ? null : _playback.RequestRuntimeControlInterface(typeof(INMPCRTSeeking).GUID) as INMPCRTSeeking;
            if (seeking == null)
            {
                return;
            }
            seeking.Seek(position.Ticks);
            Position = position;
            Duration = TimeSpan.FromTicks(seeking.GetDuration());
        }

        private void SetState(MediaPlayerState state)
        {
            State = state;
            var handler = StateChanged;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }
    }
}
