// Stand-in for the native transcoder's COM interop (NMTTranscoderLib, the "PTT" engine), which the first commit lacks.
// NMLanguageEnumeratorClass: the language list coclass. Creating it fails like an unregistered class.
namespace NMTTranscoderLib
{
    public class NMLanguageEnumeratorClass : INMLanguageEnumerator
    {
        public NMLanguageEnumeratorClass()
        {
            throw TranscoderNotAvailable.Create();
        }

        public int Count
        {
            get { throw TranscoderNotAvailable.Create(); }
        }

        public void GetLanguageByIndex(int index, out string iso639Alpha2, out string languageId, out string iso639Alpha3B,
                                       out string iso639Alpha3T, out string name)
        {
            throw TranscoderNotAvailable.Create();
        }
    }
}
