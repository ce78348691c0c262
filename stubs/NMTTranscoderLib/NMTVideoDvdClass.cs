// Stand-in for the native transcoder's COM interop (NMTTranscoderLib, the "PTT" engine), which the first commit lacks.
// NMTVideoDvdClass: a video DVD of the plain engine, opened from a folder that holds VIDEO_TS.IFO or from the
// folder above it; opening anything else fails.
namespace NMTTranscoderLib
{
    public class NMTVideoDvdClass : NMTVideoDvd
    {
        public void OpenVideoDvd(string path)
        {
            if (SourceTree.VideoTsFolder(path) == null)
            {
                throw EngineError.Failed("No video DVD is found at " + path + ".");
            }
            VideoDvdPath = path;
        }

        public string VideoDvdPath { get; private set; }
    }
}
