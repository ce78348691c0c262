// Stand-in for the native playback engine's COM interop (NMPlaybackComponentLib), which the first commit lacks.
// INMPCSetupEventQueue: setup interface that hands the client's event queue to the engine.
using NMCoFoundationLib;

namespace NMPlaybackComponentLib
{
    public interface INMPCSetupEventQueue
    {
        void SetupEventQueue(INMCFEventQueue eventQueue, object reserved);
    }
}
