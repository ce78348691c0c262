// Stand-in for the native transcoder's COM interop (NMTTranscoderLib, the "PTT" engine), which the first commit lacks.
// NMTVideoDvdClass: the video DVD coclass. Creating it fails like an unregistered class.
namespace NMTTranscoderLib
{
    public class NMTVideoDvdClass : NMTVideoDvd
    {
        public NMTVideoDvdClass()
        {
            throw TranscoderNotAvailable.Create();
        }

        public void OpenVideoDvd(string path)
        {
            throw TranscoderNotAvailable.Create();
        }

        public string VideoDvdPath
        {
            get { throw TranscoderNotAvailable.Create(); }
        }
    }
}
