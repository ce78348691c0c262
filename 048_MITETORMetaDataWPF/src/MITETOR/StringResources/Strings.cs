/*
 * Loads one XAML resource dictionary of localized strings on first use and serves its entries by
 * text key, by StringId, or through one static property per id. The dictionary is cached in a
 * static field that every lookup shares. All lookups funnel into LoadString(string), which returns
 * an empty string for a key that is not present.
 */
namespace MITETOR.StringResources
{
    using System;
    using System.Windows;

    public static class Strings
    {
        /// <summary>
        /// Null until StringResource is first read; once a dictionary has loaded, it is reused and
        /// never reloaded.
        /// </summary>
        private static ResourceDictionary _stringResource;

        private static ResourceDictionary StringResource
        {
            get
            {
                if (_stringResource == null)
                {
                    // In this pack URI form, "/AssemblyName;component/path" names a XAML resource
                    // compiled into that assembly rather than a file on disk.
                    Uri resourcePack = new Uri("/MITETORMetaDataWPF;component/Resources/VelbeDex.Strings.xaml", UriKind.RelativeOrAbsolute);
                    // "as" leaves the cache null if the loaded root is not a ResourceDictionary,
                    // so the next read tries the load again.
                    _stringResource = Application.LoadComponent(resourcePack) as ResourceDictionary;
                }

                return _stringResource;
            }
        }

        public static string LoadString(string key)
        {
            // Checking Contains first keeps an absent key from reaching the indexer; absent keys
            // fall through to the empty string below.
            if (StringResource.Contains(key))
            {
                // An entry that exists but is not a string comes back as null, so callers can see
                // null as well as an empty string.
                return StringResource[key] as string;
            }

            return string.Empty;
        }

        public static string LoadString(StringId key)
        {
            // The enum member's name is the dictionary key, so StringId names and dictionary keys
            // must match exactly; for example, StringId.IDS_OK looks up the key "IDS_OK".
            return LoadString(key.ToString());
        }

        /// <summary>
        /// Each property is a read-only pass-through with no caching of its own, so every get
        /// repeats the Contains check and the indexer lookup.
        /// </summary>
        public static string IDS_TITLE { get { return LoadString(StringId.IDS_TITLE); } }
        public static string IDS_TRACK { get { return LoadString(StringId.IDS_TRACK); } }
        public static string IDS_ALBUM { get { return LoadString(StringId.IDS_ALBUM); } }
        public static string IDS_GENRE { get { return LoadString(StringId.IDS_GENRE); } }
        public static string IDS_YEAR { get { return LoadString(StringId.IDS_YEAR); } }
        public static string IDS_ARTIST { get { return LoadString(StringId.IDS_ARTIST); } }
        
        /// <summary>
        /// Each property is named after the StringId member it passes, which keeps the property
        /// name and the lookup key the same.
        /// </summary>
        public static string IDS_MATCH { get { return LoadString(StringId.IDS_MATCH); } }
        public static string IDS_RESULT { get { return LoadString(StringId.IDS_RESULT); } }
        public static string IDS_OK { get { return LoadString(StringId.IDS_OK); } }
        public static string IDS_ACCEPT { get { return LoadString(StringId.IDS_ACCEPT); } }
        public static string IDS_CANCEL { get { return LoadString(StringId.IDS_CANCEL); } }
        public static string IDS_YES { get { return LoadString(StringId.IDS_YES); } }
        public static string IDS_NO { get { return LoadString(StringId.IDS_NO); } }
        public static string IDS_DONE { get { return LoadString(StringId.IDS_DONE); } }
        public static string IDS_ERROR { get { return LoadString(StringId.IDS_ERROR); } }
        public static string IDS_CLOSE { get { return LoadString(StringId.IDS_CLOSE); } }
        public static string IDS_REVOKE { get { return LoadString(StringId.IDS_REVOKE); } }
        public static string IDS_SELECTED { get { return LoadString(StringId.IDS_SELECTED); } }
        
        public static string IDS_CLICKTOCHANGE { get { return LoadString(StringId.IDS_CLICKTOCHANGE); } }
        public static string IDS_REVERTCHANGES { get { return LoadString(StringId.IDS_REVERTCHANGES); } }
        /// <summary>
        /// The text comes back exactly as stored, with no formatting; any arguments must be
        /// substituted by the caller.
        /// </summary>
        public static string IDS_PAGEXOFN { get { return LoadString(StringId.IDS_PAGEXOFN); } }
        public static string IDS_ADVANCEDINFO { get { return LoadString(StringId.IDS_ADVANCEDINFO); } }

        public static string IDS_ADD { get { return LoadString(StringId.IDS_ADD); } }
        public static string IDS_REMOVE { get { return LoadString(StringId.IDS_REMOVE); } }

        public static string IDS_NOMATCH_TITLE { get { return LoadString(StringId.IDS_NOMATCH_TITLE); } }
        public static string IDS_NOMATCH_MESSAGE { get { return LoadString(StringId.IDS_NOMATCH_MESSAGE); } }

        public static string IDS_MULTIMATCH_TITLE { get { return LoadString(StringId.IDS_MULTIMATCH_TITLE); } }
        public static string IDS_MULTIMATCH_MESSAGE { get { return LoadString(StringId.IDS_MULTIMATCH_MESSAGE); } }
        public static string IDS_MULTIMATCH_CUSTOMENTRY { get { return LoadString(StringId.IDS_MULTIMATCH_CUSTOMENTRY); } }

        public static string IDS_EDITSONG_TITLE { get { return LoadString(StringId.IDS_EDITSONG_TITLE); } }

        public static string IDS_GETMETADATA_TITLE { get { return LoadString(StringId.IDS_GETMETADATA_TITLE); } }
        public static string IDS_GETMETADATA_MATCH { get { return LoadString(StringId.IDS_GETMETADATA_MATCH); } }
        public static string IDS_GETMETADATA_ORIGINAL { get { return LoadString(StringId.IDS_GETMETADATA_ORIGINAL); } }
        
        public static string IDS_EDITMETADATA_TITLE { get { return LoadString(StringId.IDS_EDITMETADATA_TITLE); } }
        public static string IDS_EDITMETADATA_TITLE_ALTERNATE { get { return LoadString(StringId.IDS_EDITMETADATA_TITLE_ALTERNATE); } }
        public static string IDS_EDITMETADATA_SUBMITTOGRACENOTE { get { return LoadString(StringId.IDS_EDITMETADATA_SUBMITTOGRACENOTE); } }
        public static string IDS_EDITMETADATA_COMPLIATIONALBUM { get { return LoadString(StringId.IDS_EDITMETADATA_COMPLIATIONALBUM); } }

        /// <summary>
        /// Adding a string needs a StringId member and a dictionary entry with the same name; a
        /// property here is only needed by callers that read the string by property.
        /// </summary>
        public static string IDS_ADVANCED_RECORDLABEL { get { return LoadString(StringId.IDS_ADVANCED_RECORDLABEL); } }
        public static string IDS_ADVANCED_COMPOSER { get { return LoadString(StringId.IDS_ADVANCED_COMPOSER); } }
        public static string IDS_ADVANCED_YEARCOMPOSED { get { return LoadString(StringId.IDS_ADVANCED_YEARCOMPOSED); } }
        public static string IDS_ADVANCED_ENSEMBLE { get { return LoadString(StringId.IDS_ADVANCED_ENSEMBLE); } }
        public static string IDS_ADVANCED_ENSEMBLETYPE { get { return LoadString(StringId.IDS_ADVANCED_ENSEMBLETYPE); } }
        public static string IDS_ADVANCED_PERFORMER { get { return LoadString(StringId.IDS_ADVANCED_PERFORMER); } }
        public static string IDS_ADVANCED_PERFORMERINST { get { return LoadString(StringId.IDS_ADVANCED_PERFORMERINST); } }
        public static string IDS_ADVANCED_PERFORMERINSTTYPE { get { return LoadString(StringId.IDS_ADVANCED_PERFORMERINSTTYPE); } }
        public static string IDS_ADVANCED_CREDITS { get { return LoadString(StringId.IDS_ADVANCED_CREDITS); } }
        public static string IDS_ADVANCED_NOTES { get { return LoadString(StringId.IDS_ADVANCED_NOTES); } }
        public static string IDS_ADVANCED_SELECTEDTRACK { get { return LoadString(StringId.IDS_ADVANCED_SELECTEDTRACK); } }
        public static string IDS_ADVANCED_CONDUCTOR { get { return LoadString(StringId.IDS_ADVANCED_CONDUCTOR); } }
        public static string IDS_ADVANCED_TRACKS_SUBTITLE { get { return LoadString(StringId.IDS_ADVANCED_TRACKS_SUBTITLE); } }
        public static string IDS_ADVANCED_DISC { get { return LoadString(StringId.IDS_ADVANCED_DISC); } }
        public static string IDS_ADVANCED_OF { get { return LoadString(StringId.IDS_ADVANCED_OF); } }
        public static string IDS_ADVANCED_ADDCREDIT { get { return LoadString(StringId.IDS_ADVANCED_ADDCREDIT); } }
        /// <summary>
        /// An id with no dictionary entry makes its property return an empty string instead of
        /// throwing.
        /// </summary>
        public static string IDS_ADVANCED_REMOVECREDIT { get { return LoadString(StringId.IDS_ADVANCED_REMOVECREDIT); } }
    }
}
