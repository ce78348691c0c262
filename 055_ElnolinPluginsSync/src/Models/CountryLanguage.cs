/*
 * Builds display lists of countries and languages for selection. Country.CountryList walks the
 * specific cultures the runtime reports and turns each into its region. It drops regions whose
 * English name was already seen and maps the rest to a lower-case two-letter key plus the region's
 * native name. Language.LanguageList copies a fixed table of fourteen code/name pairs into
 * Language objects and, as a side effect, records the position of en_US in the static
 * DefaultIndex.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace Elnolin.Plugins.Sync.Models
{
    class CountryLanguage
    {
    }


    public class Country
    {
        public string EnglishKey { get; set; }
        public string EnglishName { get; set; }
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")] //  This code is part of a class' public API, but is currently unused by the class. Therefore it could be removed if it is not used outside the class
        public static int DefaultIndex { get; private set; }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private static List<RegionInfo> GetCountryList()
        {
            List<RegionInfo> countries = new List<RegionInfo>();
            CultureInfo[] cultures = CultureInfo.GetCultures(CultureTypes.SpecificCultures);
            foreach (CultureInfo thisCulture in cultures) 
            {
                try
                {
                    RegionInfo thisRegion = new RegionInfo(thisCulture.LCID);
                    if (countries.FirstOrDefault(x => x.EnglishName.Equals(thisRegion.EnglishName)) == null)
                    {
                        countries.Add(thisRegion);
                    }
                }
                catch 
                {
                }
            }
            return countries;
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Globalization", "CA1304:SpecifyCultureInfo", MessageId="System.String.ToLower")]
        public static System.Collections.ObjectModel.Collection<Country> CountryList() 
        {
            System.Collections.ObjectModel.Collection<Country> country = new System.Collections.ObjectModel.Collection<Country>();
            foreach (var r in GetCountryList())
            {
                Country c = new Country();
                // Key is the ISO region code lower-cased, e.g. "US" becomes "us".
                c.EnglishKey = r.TwoLetterISORegionName.ToLower();
                // Holds the region's name in its own language, e.g. "Deutschland" for DE.
                c.EnglishName = r.NativeName;
                country.Add(c);
            }            
            return country;
        }
    }

    public class Language
    {
        public string EnglishKey { get; set; }
        public string EnglishName { get; set; }
        public static int DefaultIndex { get; private set; }
        /// <summary>
        /// Each row is {key, display name}; LanguageList reads index 0 as the key and index 1 as
        /// the name, so every row needs both entries.
        /// </summary>
        private static string[][] language = 
        {
          new string[2]{"zh_CN","Chinese (Simplified)"},
          new string[2]{"zh_TW","Chinese (Traditional)"},
          new string[2]{"en_AU","English (AU)"},
          new string[2]{"en_GB","English (GB)"},
          new string[2]{"en_US","English (US)"},
          new string[2]{"fr_CA","French (CA)"},
          new string[2]{"fr_FR","French (FR)"},
          new string[2]{"de_DE","German"},
          new string[2]{"it_IT","Italian"},
          new string[2]{"ja_JP","Japanese"},
          new string[2]{"ko_KR","Korean"},
          new string[2]{"es_ES","Spanish (ES)"},
          new string[2]{"es_MX","Spanish (MX)"},
          new string[2]{"pt_BR","Portuguese"}
        };
        
        public static System.Collections.ObjectModel.Collection<Language> LanguageList()
        {
            System.Collections.ObjectModel.Collection<Language> language_collect = new System.Collections.ObjectModel.Collection<Language>();            
            // The bounds run from 0 to 13 over the fourteen rows, and en_US sits in row 4, so
            // DefaultIndex becomes 4. DefaultIndex stays 0 until this method has run once.
            for (int x = language.GetLowerBound(0); x <= language.GetUpperBound(0); x++)
            {
                Language l = new Language();
                l.EnglishKey = language[x][0];
                l.EnglishName = language[x][1];
                if (l.EnglishKey.Equals("en_US"))
                {
                    DefaultIndex = x;
                }
                language_collect.Add(l);
            }
            return language_collect;
        }
    }
}
