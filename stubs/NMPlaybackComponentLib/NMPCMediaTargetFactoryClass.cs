// Stand-in for the native playback engine's COM interop (NMPlaybackComponentLib), which the first commit lacks.
// NMPCMediaTargetFactoryClass: the coclass that creates media targets: the window a content handler renders to.
using System;

namespace NMPlaybackComponentLib
{
    public class NMPCMediaTargetFactoryClass
    {
        public INMPCMediaTarget CreateMediaTargetByWindowHandle(IntPtr windowHandle)
        {
            return new WindowMediaTarget();
        }
    }
}
