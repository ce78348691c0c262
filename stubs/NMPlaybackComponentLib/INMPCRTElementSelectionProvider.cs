// Stand-in for the native playback engine's COM interop (NMPlaybackComponentLib), which the first commit lacks.
// INMPCRTElementSelectionProvider: runtime control: gives the element selection (titles, angles, streams) of a kind.
namespace NMPlaybackComponentLib
{
    public interface INMPCRTElementSelectionProvider
    {
        INMPCRTElementSelection GetElementSelection(string elementType);
    }
}
