// Stand-in for the native transcoder's COM interop (NMTTranscoderLib, the "PTT" engine), which the first commit lacks.
// INMTranscoderOptionUseItem: option: whether an item is transcoded.
namespace NMTTranscoderLib
{
    public interface INMTranscoderOptionUseItem
    {
        NMT_OPTION_USEITEM_STATE GetUseItem();
        void SetUseItem(NMT_OPTION_USEITEM_STATE state);
    }
}
