// Stand-in for the native transcoder's COM interop (NMTTranscoderLib, the "PTT" engine), which the first commit lacks.
// NMT_OPTION_USEITEM_STATE: the use state of an item; the callers name each value in several spellings.
namespace NMTTranscoderLib
{
    public enum NMT_OPTION_USEITEM_STATE
    {
        NMT_OPTION_USEITEM_STATE_OFF = 0,
        NMT_OPTION_USEITEM_STATE_ON = 1,
        NMT_ONI_OFF = NMT_OPTION_USEITEM_STATE_OFF,
        NMT_ONI_ON = NMT_OPTION_USEITEM_STATE_ON,
        USEITEM_USE = NMT_OPTION_USEITEM_STATE_ON,
    }
}
