// Stand-in for the native playback engine's COM interop (NMPlaybackComponentLib), which the first commit lacks.
// PlaybackEvent: an event the plain playback engine pushes into the client's event queue when its state changes
// ("NMPC.Event.Play", "NMPC.Event.Pause", "NMPC.Event.Stop").
using NMCoFoundationLib;

namespace NMPlaybackComponentLib
{
    internal class PlaybackEvent : INMCFNamedEvent
    {
        private readonly string _name;

        public PlaybackEvent(string name)
        {
            _name = name;
        }

        public string GetName()
        {
            return _name;
        }
    }
}
