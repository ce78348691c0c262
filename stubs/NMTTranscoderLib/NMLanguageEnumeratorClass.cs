// Stand-in for the native transcoder's COM interop (NMTTranscoderLib, the "PTT" engine), which the first commit lacks.
// NMLanguageEnumeratorClass: the languages the plain engine knows: those of the framework's neutral cultures,
// one for each two-letter ISO 639 code.
using System.Globalization;
using System.Linq;

namespace NMTTranscoderLib
{
    public class NMLanguageEnumeratorClass : INMLanguageEnumerator
    {
        private readonly CultureInfo[] _languages = CultureInfo.GetCultures(CultureTypes.NeutralCultures)
            .Where(c => c.IsNeutralCulture && !string.IsNullOrEmpty(c.TwoLetterISOLanguageName))
            .GroupBy(c => c.TwoLetterISOLanguageName.ToLowerInvariant())
            .Select(g => g.First())
            .ToArray();

        public int Count
        {
            get { return _languages.Length; }
        }

        public void GetLanguageByIndex(int index, out string iso639Alpha2, out string languageId, out string iso639Alpha3B,
                                       out string iso639Alpha3T, out string name)
        {
            if (index < 0 || index >= _languages.Length)
            {
                throw EngineError.InvalidArgument("There is no language " + index + ".");
            }
            var language = _languages[index];
            iso639Alpha2 = language.TwoLetterISOLanguageName;
            languageId = language.Name;
            iso639Alpha3B = iso639Alpha3T = language.ThreeLetterISOLanguageName;
            name = language.EnglishName;
        }
    }
}
