// Stand-in for the native playback engine's COM interop (NMPlaybackComponentLib), which the first commit lacks.
// WindowMediaTarget: the window a content handler of the plain playback engine renders to; the engine draws
// nothing into it.
namespace NMPlaybackComponentLib
{
    internal class WindowMediaTarget : INMPCMediaTarget
    {
    }
}
