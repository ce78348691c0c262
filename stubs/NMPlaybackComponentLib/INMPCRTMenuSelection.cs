// Stand-in for the native playback engine's COM interop (NMPlaybackComponentLib), which the first commit lacks.
// INMPCRTMenuSelection: runtime control: menu state.
namespace NMPlaybackComponentLib
{
    public interface INMPCRTMenuSelection
    {
        bool IsInMenu();
    }
}
