// Stand-in for the native transcoder's COM interop (NMTTranscoderLib, the "PTT" engine), which the first commit lacks.
// INMProfilePropertyValueList: a list of allowed property values.
namespace NMTTranscoderLib
{
    public interface INMProfilePropertyValueList
    {
        int Count { get; }
        object get_ValueByIndex(int index);
    }
}
