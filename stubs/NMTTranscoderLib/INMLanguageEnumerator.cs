// Stand-in for the native transcoder's COM interop (NMTTranscoderLib, the "PTT" engine), which the first commit lacks.
// INMLanguageEnumerator: the languages the engine knows.
namespace NMTTranscoderLib
{
    public interface INMLanguageEnumerator
    {
        int Count { get; }
        void GetLanguageByIndex(int index, out string iso639Alpha2, out string languageId, out string iso639Alpha3B,
                                out string iso639Alpha3T, out string name);
    }
}
