/*
 * Builds a static, process-wide table of languages when the class is first used, and looks them up
 * by ISO 639 code. The static constructor crosses the languages from NMLanguageEnumeratorClass
 * with the .NET neutral cultures. A language is kept only when its two-letter code matches a
 * culture, and its display name comes from that culture. The lookup methods return
 * UndefinedLanguage instead of null when nothing matches.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NMTTranscoderLib;
using Ellemex.Recode.Resources;

namespace Ellemex.Recode.Encoding.PTT.Helpers
{
    internal class LanguageHelper
    {
        #region Language
        /// <summary>
        /// Holds one language's codes and display name, set once in the constructor; the private
        /// setters keep it read-only to callers.
        /// </summary>
        public class Language
        {
            public Language(string iso639Alpha2, string iso639Alpha3B, string iso639Alpha3T, 
                string displayName)
            {
                Iso639Alpha2 = iso639Alpha2;
                Iso639Alpha3B = iso639Alpha3B;
                Iso639Alpha3T = iso639Alpha3T;
                DisplayName = displayName;
            }

            public string Iso639Alpha2 { get; private set; }
            public string Iso639Alpha3B { get; private set; }
            public string Iso639Alpha3T { get; private set; }
            public string DisplayName { get; private set; }
        }
        #endregion

        /// <summary>
        /// Returned by every lookup that finds no match; its codes are the placeholders "??" and
        /// "???".
        /// </summary>
        public static LanguageHelper.Language UndefinedLanguage;

        static LanguageHelper()
        {
            //Initialize the undefined language
            UndefinedLanguage = new LanguageHelper.Language("??", "???", "???", StringLoader.LoadString("idsUnspecified"));

            _availableLanguages = new Dictionary<string, LanguageHelper.Language>();

            //Iterate the culture info neutral cultures and build a cache of their two letter ISO 639 values
            Dictionary<string, System.Globalization.CultureInfo> neutralCultureMap = new Dictionary<string,System.Globalization.CultureInfo>();

            // Maps each lowercased two-letter code to a culture; when several cultures share a
            // code, the first one enumerated is kept.
            foreach (System.Globalization.CultureInfo info in System.Globalization.CultureInfo.GetCultures(System.Globalization.CultureTypes.NeutralCultures))
            {
                if (!info.IsNeutralCulture)
                    continue;

                string tempLang = info.TwoLetterISOLanguageName.ToLower();
                if (!neutralCultureMap.ContainsKey(tempLang))
                {
                    neutralCultureMap[tempLang] = info;
                }
            }

            //Iterate each language using the NMT enumerator...
            INMLanguageEnumerator langEnum = new NMLanguageEnumeratorClass();

            for(int i = 0; i < langEnum.Count; ++i)
            {
                string iso639Alpha2;
                string languageId;
                string iso639Alpha3B;
                string iso639Alpha3T;
                string name;

                // Only entries whose lowercased two-letter code has a neutral culture are added,
                // so the table can be smaller than langEnum.Count.
                langEnum.GetLanguageByIndex(i, out iso639Alpha2, out languageId, out iso639Alpha3B, out iso639Alpha3T, out name);

                string tempIso2 = iso639Alpha2.ToLower();
                System.Globalization.CultureInfo tempCultInfo = null;

                if (neutralCultureMap.TryGetValue(tempIso2, out tempCultInfo))
                {                 
                    // Stored codes are all lowercase. Dictionary.Add throws if the enumerator
                    // yields the same two-letter code twice, and the exception then escapes the
                    // static constructor.
                    _availableLanguages.Add(tempIso2, new LanguageHelper.Language(tempIso2, iso639Alpha3B.ToLower(), iso639Alpha3T.ToLower(), tempCultInfo.DisplayName));
                }
            }
        }

        /// <summary>
        /// Yields the values of the shared dictionary lazily, in its enumeration order, without
        /// making a copy.
        /// </summary>
        public static IEnumerable<Language> AvailableLanguages()
        {
            foreach (var kv in _availableLanguages)
            {
                yield return kv.Value;
            }
        }

        /// <summary>
        /// The match ignores case and accepts either the B or the T code. For example, if German is
        /// in the table, "ger", "GER" and "deu" all return it. An empty or null code, or one with
        /// no match, returns UndefinedLanguage.
        /// </summary>
        public static Language LanguageFromThreeLetterCode(string code)
        {
            if (code == string.Empty)
                return UndefinedLanguage;

            var language = from l in _availableLanguages where l.Value.Iso639Alpha3B.Equals(code, StringComparison.InvariantCultureIgnoreCase) || 
                               l.Value.Iso639Alpha3T.Equals(code, StringComparison.InvariantCultureIgnoreCase) select l;

            if (language != null && language.Count() != 0)
                return language.FirstOrDefault().Value;
            return UndefinedLanguage;
        }

        public static Language LanguageFromTwoLetterCode(string code)
        {
            LanguageHelper.Language language = UndefinedLanguage;
            // Keys are lowercase and the dictionary compares case-sensitively, so "EN" misses
            // while "en" hits. A failed TryGetValue leaves language null, which is why it is set
            // back to UndefinedLanguage. A null code throws from TryGetValue.
            if (code != string.Empty && !_availableLanguages.TryGetValue(code, out language))
                language = UndefinedLanguage;

            return language;
        }

        #region Internal Members

        internal static Dictionary<string, Language> _availableLanguages;

        #endregion
    }
}
