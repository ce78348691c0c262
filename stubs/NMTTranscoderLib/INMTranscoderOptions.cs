// Stand-in for the native transcoder's COM interop (NMTTranscoderLib, the "PTT" engine), which the first commit lacks.
// INMTranscoderOptions: the options of a transcoder or an item, each found by its id string.
namespace NMTTranscoderLib
{
    public interface INMTranscoderOptions
    {
        object GetOption(string optionId);
        int GetOptionCount();
        string GetOptionId(int index);
    }
}
