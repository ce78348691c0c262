// Stand-in for the native playback engine's COM interop (NMPlaybackComponentLib), which the first commit lacks.
// NMPCMediaTargetFactoryClass: the coclass that creates media targets. Creating it fails like an unregistered class.
using System;

namespace NMPlaybackComponentLib
{
    public class NMPCMediaTargetFactoryClass
    {
        public NMPCMediaTargetFactoryClass()
        {
            throw PlaybackComponentNotAvailable.Create();
        }

        public INMPCMediaTarget CreateMediaTargetByWindowHandle(IntPtr windowHandle)
        {
            throw PlaybackComponentNotAvailable.Create();
        }
    }
}
