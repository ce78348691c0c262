// Stand-in for the native transcoder's COM interop (NMTTranscoderLib, the "PTT" engine), which the first commit lacks.
// INMTranscoderTarget: the target side of a transcoder; its configurators are found by id.
namespace NMTTranscoderLib
{
    public interface INMTranscoderTarget
    {
        object GetTargetConfigurator(string configuratorId);
    }
}
