// Stand-in for the native transcoder's COM interop (NMTTranscoderLib, the "PTT" engine), which the first commit lacks.
// NMT_DisableStrategy: the strategy that replaces a left-out DVD item.
namespace NMTTranscoderLib
{
    public enum NMT_DisableStrategy
    {
        DISABLESTRATEGY_None = 0,
        DISABLESTRATEGY_Delete = 1,
        DISABLESTRATEGY_Picture = 2,
    }
}
