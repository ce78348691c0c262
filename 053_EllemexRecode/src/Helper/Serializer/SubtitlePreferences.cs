/*
 * Enables or disables a DVD item's subtitle streams according to the user's preferred subtitle
 * languages. When preselection is on and the preferred list is not empty, only streams whose
 * two-letter code matches an entry are enabled; with an empty list every stream is enabled. If no
 * stream ends up enabled, all of them are turned on as a fallback. Apply returns true whatever
 * ApplyIt reports.
 */
using System;
using System.Linq;
using Ellemex.Recode.CommonContracts;
using Ellemex.Recode.Properties;
using Ellemex.Recode.Dialogs;

namespace Ellemex.Recode.Helper.Serializer
{
    public class SubtitlePreferences
    {
        #region SubtitlePreferences Methods

        public static bool Apply(IDvdItem dvdMediaSource) 
        {
            ApplyIt(dvdMediaSource);
            return true;
        }

        private static bool ApplyIt(IDvdItem dvdMediaSource)
        {   
            // Where is deferred, so each loop below runs the filter over the descendants again.
            var MediaStreamList = dvdMediaSource.Descendants().Where(a => a is ISubtitleStream);

            int cntEnabledSubtitles = 0; 

            // NOTE: Defered UI access when called from GeneralTab -> set default
            //       from dvd on startup. 
            if (Settings.Default.Options.OutputOptions.PreselectFollowingLanguagesForSubtitle)
            {
                foreach (ISubtitleStream item in MediaStreamList)
                {
                    // check if list of interested languages is empty.
                    if (0 != Settings.Default.Options.OutputOptions.ListOfPreselectedLanguagesForSubtitle.Count())
                    {
                        // The language items are rebuilt from the settings for every stream.
                        var langItems = LangHelper.CreateLanguageItems(Settings.Default.Options.OutputOptions
                                                                    .ListOfPreselectedLanguagesForSubtitle, true);

                        // Example: with "de" preferred and streams "de" and "en", "de" is enabled,
                        // "en" is disabled and the count is 1. With only "fr" preferred, both are
                        // disabled and the count stays 0.
                        if (langItems.Where(a => a.TwoLetterCode == item.TwoLetterLC).Count() <= 0)
                        {
                            item.Enabled = false;
                            continue;
                        }
                    }

                    item.Enabled = true;
                    cntEnabledSubtitles++;
                }
            }

            // A count of zero also results when preselection is off, since nothing was counted
            // above; in that case every stream is enabled here.
            if (0 == cntEnabledSubtitles)
            {
                // enable all subtitles option
                foreach (ISubtitleStream item in MediaStreamList)
                {
                    item.Enabled = true;
                    cntEnabledSubtitles ++;
                }
            }            
            // False only when the item has no subtitle streams at all.
            return cntEnabledSubtitles > 0;
        }
        #endregion
    }
}
