// Stand-in for the native transcoder's COM interop (NMTTranscoderLib, the "PTT" engine), which the first commit lacks.
// INMTranscoderConfiguratorFolderPath: source or target configurator: a folder path.
namespace NMTTranscoderLib
{
    public interface INMTranscoderConfiguratorFolderPath
    {
        void SetPath(string path);
    }
}
