// Stand-in for the native playback engine's COM interop (NMPlaybackComponentLib), which the first commit lacks.
// NMPCAdvancedMediaPlaybackClass: the playback object of the plain playback engine. It opens the source of its
// content handler (a file or a disc that exists), plays, pauses, stops and seeks, and pushes an event into the
// client's event queue at each change of state. It decodes and draws nothing: the duration of a file is the one
// TagLibSharp reads from it (0 for a disc, a stream or a file it cannot read); a seek keeps the position asked
// for. Its runtime controls (playback, seeking) and its setup interface (the event queue) are the object itself.
using System;
using System.IO;
using System.Linq;
using NMCoFoundationLib;

namespace NMPlaybackComponentLib
{
    public class NMPCAdvancedMediaPlaybackClass : INMPCRTPlayback, INMPCRTSeeking, INMPCSetupEventQueue
    {
        private enum PlaybackState
        {
            Stopped,
            Playing,
            Paused
        }

        private readonly object _lock = new object();
        private GenericMediaSource _source;
        private INMCFEventQueue _eventQueue;
        private PlaybackState _state;
        private long _position;
        private long _duration;

        public object RequestSetupInterface(Guid riid)
        {
            return Offered(riid, typeof(INMPCSetupEventQueue));
        }

        public object RequestRuntimeControlInterface(Guid riid)
        {
            return Offered(riid, typeof(INMPCRTPlayback), typeof(INMPCRTSeeking));
        }

        public object RequestSettingsInterface(Guid riid)
        {
            throw PlaybackError.NoInterface();
        }

        public bool IsInterfaceSupported(Guid riid)
        {
            return new[] { typeof(INMPCRTPlayback), typeof(INMPCRTSeeking) }.Any(t => t.GUID == riid);
        }

        /// <summary>
        /// Opens the source: a file or a disc path that exists (a source given as a stream only is taken as
        /// it is).
        /// </summary>
        public void CreateContentHandler(INMPCMediaSource source, INMPCMediaTarget target)
        {
            var generic = source as GenericMediaSource;
            if (generic == null || (generic.Stream == null && !File.Exists(generic.Path) && !Directory.Exists(generic.Path)))
            {
                throw PlaybackError.NotFound(generic == null ? null : generic.Path);
            }
            lock (_lock)
            {
                _source = generic;
                _state = PlaybackState.Stopped;
                _position = 0;
                _duration = DurationOf(generic.Path);
            }
        }

        public bool HasContentHandler()
        {
            lock (_lock)
            {
                return _source != null;
            }
        }

        public void RemoveContentHandler()
        {
            Stop();
            lock (_lock)
            {
                _source = null;
            }
        }

        public void EndSetup()
        {
        }

        public void Shutdown()
        {
            RemoveContentHandler();
        }

        public void SetupEventQueue(INMCFEventQueue eventQueue, object reserved)
        {
            _eventQueue = eventQueue;
        }

        public bool CanPlay()
        {
            return HasContentHandler() && !IsPlaying();
        }

        public bool CanPause()
        {
            return IsPlaying();
        }

        public bool CanStop()
        {
            return HasContentHandler() && !IsStopped();
        }

        public bool IsPlaying()
        {
            return Is(PlaybackState.Playing);
        }

        public bool IsPaused()
        {
            return Is(PlaybackState.Paused);
        }

        public bool IsStopped()
        {
            return Is(PlaybackState.Stopped);
        }

        public void Play()
        {
            SetState(PlaybackState.Playing, "NMPC.Event.Play");
        }

        public void Pause()
        {
            SetState(PlaybackState.Paused, "NMPC.Event.Pause");
        }

        public void Stop()
        {
            SetState(PlaybackState.Stopped, "NMPC.Event.Stop");
        }

        public bool CanSeek()
        {
            return HasContentHandler();
        }

        public long GetDuration()
        {
            lock (_lock)
            {
                return _duration;
            }
        }

        public long GetCurrentPosition()
        {
            lock (_lock)
            {
                return _position;
            }
        }

        public void GetSeekRange(out long begin, out long end)
        {
            begin = 0;
            end = GetDuration();
        }

        public void Seek(long position)
        {
            lock (_lock)
            {
                _position = Math.Max(0, position);
            }
        }

        private static long DurationOf(string path)
        {
            if (!File.Exists(path))
            {
                return 0;
            }
            try
            {
                using (TagLib.File file = TagLib.File.Create(path))
                {
                    return file.Properties == null ? 0 : file.Properties.Duration.Ticks;
                }
            }
            catch (TagLib.UnsupportedFormatException)
            {
                return 0;
            }
            catch (TagLib.CorruptFileException)
            {
                return 0;
            }
        }

        private object Offered(Guid riid, params Type[] interfaces)
        {
            if (interfaces.Any(t => t.GUID == riid))
            {
                return this;
            }
            throw PlaybackError.NoInterface();
        }

        private bool Is(PlaybackState state)
        {
            lock (_lock)
            {
                return _source != null && _state == state;
            }
        }

        private void SetState(PlaybackState state, string eventName)
        {
            lock (_lock)
            {
                if (_source == null || _state == state)
                {
                    return;
                }
                _state = state;
                if (state == PlaybackState.Stopped)
                {
                    _position = 0;
                }
            }
            var queue = _eventQueue;
            if (queue != null)
            {
                queue.PushEvent(new PlaybackEvent(eventName));
            }
        }
    }
}
