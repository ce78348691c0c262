// Stand-in for the native transcoder's COM interop (NMTTranscoderLib, the "PTT" engine), which the first commit lacks.
// INMTCallbackVideoDvdItemChange: callback the application implements: a DVD item changed.
namespace NMTTranscoderLib
{
    public interface INMTCallbackVideoDvdItemChange
    {
        void OnVideoDvdItemChange(string bstrItemId);
    }
}
