// Stand-in for the native transcoder's COM interop (NMTTranscoderLib, the "PTT" engine), which the first commit lacks.
// INMTranscoderConfiguratorSourceVideoDvd: source configurator: the opened video DVD.
namespace NMTTranscoderLib
{
    public interface INMTranscoderConfiguratorSourceVideoDvd
    {
        NMTVideoDvd VideoDvd { get; set; }
    }
}
