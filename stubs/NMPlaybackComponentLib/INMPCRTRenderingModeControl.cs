// Stand-in for the native playback engine's COM interop (NMPlaybackComponentLib), which the first commit lacks.
// INMPCRTRenderingModeControl: runtime control: rendering (stretch) modes.
namespace NMPlaybackComponentLib
{
    public interface INMPCRTRenderingModeControl
    {
        int GetRenderingModeCount();
        string GetRenderingModeByIndex(int index);
        void GetCurrentRenderingMode(out string mode, out object parameter);
        void SetCurrentRenderingMode(string mode, object parameter);
    }
}
