// Stand-in for the native playback engine's COM interop (NMPlaybackComponentLib), which the first commit lacks.
// INMPCRTDisplayControl: runtime control: display, repaint, move and resize notifications.
namespace NMPlaybackComponentLib
{
    public interface INMPCRTDisplayControl
    {
        void DisplayChanged();
        void RepaintWindow();
        void MoveWindow();
        void ResizeWindow();
    }
}
