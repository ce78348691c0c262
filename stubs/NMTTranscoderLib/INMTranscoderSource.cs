// Stand-in for the native transcoder's COM interop (NMTTranscoderLib, the "PTT" engine), which the first commit lacks.
// INMTranscoderSource: the source side of a transcoder; its configurators are found by id.
namespace NMTTranscoderLib
{
    public interface INMTranscoderSource
    {
        object GetSourceConfigurator(string configuratorId);
    }
}
