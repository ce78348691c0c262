// Stand-in for the native transcoder's COM interop (NMTTranscoderLib, the "PTT" engine), which the first commit lacks.
// NMTVideoDvd: the coclass interface of a video DVD opened from a folder or drive.
using System.Runtime.InteropServices;
namespace NMTTranscoderLib
{
    [ComImport, Guid("3B0D6F0E-8C1E-4C55-9A38-4E1A7B3F0D02"), CoClass(typeof(NMTVideoDvdClass))]
    public interface NMTVideoDvd
    {
        void OpenVideoDvd(string path);
        string VideoDvdPath { get; }
    }
}
