// Stand-in for the native audio decoder's COM interop (NeAudioPCMLib), which the first commit lacks.
// AudioDecoderNotAvailable: the failure every decoder class reports here: the decoder is not installed, so its class is not
// registered (REGDB_E_CLASSNOTREG). WaveformRenderer catches it and draws no waveform.
using System.Runtime.InteropServices;
namespace NeAudioPCMLib
{
    internal static class AudioDecoderNotAvailable
    {
        internal static COMException Create()
        {
            return new COMException("The native audio decoder is not available.", unchecked((int)0x80040154));
        }
    }
}
