// Stand-in for the native transcoder's COM interop (NMTTranscoderLib, the "PTT" engine), which the first commit lacks.
// INMTranscoderOptionSetOrder: option: the order number of an item in the output.
namespace NMTTranscoderLib
{
    public interface INMTranscoderOptionSetOrder
    {
        int GetOrderNumber();
        void SetOrderNumber(int order);
    }
}
