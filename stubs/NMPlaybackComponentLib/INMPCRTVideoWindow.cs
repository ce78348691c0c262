// Stand-in for the native playback engine's COM interop (NMPlaybackComponentLib), which the first commit lacks.
// INMPCRTVideoWindow: runtime control: the video window and its display area.
using System;

namespace NMPlaybackComponentLib
{
    public interface INMPCRTVideoWindow
    {
        void SetDisplayArea(int x, int y, int width, int height);
        void SetWindowHandle(IntPtr windowHandle);
    }
}
