// Stand-in for the native transcoder's COM interop (NMTTranscoderLib, the "PTT" engine), which the first commit lacks.
// INMTranscoderConfiguratorSourceFilesList: source configurator: the list of source files.
namespace NMTTranscoderLib
{
    public interface INMTranscoderConfiguratorSourceFilesList
    {
        void AddFile(int index, string path);
    }
}
