/*
 * Turns the available languages into selectable LanguageItem entries, matched against a list of
 * preferred language names. Matching compares each preference's Name with the language's display
 * name, so a preference must spell out the exact display name.
 */
using System.Collections.ObjectModel;
using System.Linq;
using Ellemex.Recode.ViewModels;
using Ellemex.Recode.Encoding.PTT.Helpers;

namespace Ellemex.Recode.Dialogs
{
    public class LanguageItem
    {
        public LanguageItem(string Name, string twoLetterCode)
        {
            LanguageName = Name;
            TwoLetterCode = twoLetterCode;
        }

        public bool ItemIsSelected { get; set; }
        public string LanguageName { get; private set; }
        public string TwoLetterCode { get; private set; }
    }

    public static class LangHelper
    {
        /// <summary>
        /// Creates the list of available languages. Without bFromPreferences all languages are returned and
        /// those contained in the preferences are selected; with it only the preferred languages are returned.
        /// </summary>
        public static ObservableCollection<LanguageItem> CreateLanguageItems(ObservableCollection<StringListItemWithDeleteButton> PreferenceItems, bool bFromPreferences = false)
        {
            ObservableCollection<LanguageItem> languageItems = new ObservableCollection<LanguageItem>();
            foreach (LanguageHelper.Language language in LanguageHelper.AvailableLanguages())
            {
                LanguageItem item = new LanguageItem(language.DisplayName, language.Iso639Alpha2);
                // A null preference list leaves every language unselected in the default mode and
                // gives an empty collection in the preferences mode; items returned in the
                // preferences mode are never marked selected.
                if (!bFromPreferences)
                {
                    if (PreferenceItems != null)
                    {
                        // Duplicate preference names add no extra items, since each available
                        // language is visited once.
                        item.ItemIsSelected = PreferenceItems.Any(p => p.Name == language.DisplayName);
                    }
                    languageItems.Add(item);
                }
                else if (PreferenceItems != null)
                {
                    if (PreferenceItems.Any(p => p.Name == language.DisplayName))
                    {
                        languageItems.Add(item);
                    }
                }
            }
            return languageItems;
        }
    }
}
