/*
 * Exposes localized UI text for the store plugin as read-only static properties, and each one
 * passes its own name as a key to the SDK string loader on every read. Nothing is cached here, so
 * each access does a fresh lookup and returns whatever the loader yields at that moment. Callers
 * such as the sidebar category read these values to build titles, prompts and dialog text.
 */
using Elnolin.Sdk.Resources;

namespace Elnolin.Plugins.AppStore.Resources
{
    /// <summary>
    /// No access modifier, so the class is internal and only code in this assembly can read these
    /// strings.
    /// </summary>
    static class Strings
    {
        public static string IDS_PLUGIN_APP_STORE_SIDEBAR_TITLE
        {
            // The key is a string literal matching the property name; renaming the property leaves
            // the key unchanged, but editing the literal changes which resource entry is loaded.
            get { return Elnolin.Sdk.Resources.StringLoader.LoadString("IDS_PLUGIN_APP_STORE_SIDEBAR_TITLE"); }
        }

        public static string IDS_PLUGIN_APP_STORE_MAINVIEW_TITLE
        {
            get { return Elnolin.Sdk.Resources.StringLoader.LoadString("IDS_PLUGIN_APP_STORE_MAINVIEW_TITLE"); }
        }

        public static string IDS_PLUGIN_APP_STORE_DEFAULT_PAGE_TITLE
        {
            get { return Elnolin.Sdk.Resources.StringLoader.LoadString("IDS_PLUGIN_APP_STORE_DEFAULT_PAGE_TITLE"); }
        }

        public static string IDS_PLUGIN_APP_STORE_DEFAULT_PAGE_DESCRIPTION
        {
            get { return Elnolin.Sdk.Resources.StringLoader.LoadString("IDS_PLUGIN_APP_STORE_DEFAULT_PAGE_DESCRIPTION"); }
        }

        public static string IDS_PLUGIN_APP_STORE_DEFAULT_PAGE_NOTE
        {
            get { return Elnolin.Sdk.Resources.StringLoader.LoadString("IDS_PLUGIN_APP_STORE_DEFAULT_PAGE_NOTE"); }
        }
        /// <summary>
        /// Every member uses the same getter pattern; a new string needs a new property whose
        /// literal equals a key present in the resources.
        /// </summary>
        public static string IDS_PLUGIN_APP_STORE_DOWNLOAD_PROGRESS_DESCRIPTION
        {
            get { return Elnolin.Sdk.Resources.StringLoader.LoadString("IDS_PLUGIN_APP_STORE_DOWNLOAD_PROGRESS_DESCRIPTION"); }
        }

        // Buy Now title and prompt
        public static string IDS_PLUGIN_APP_STORE_BUY_NOW_TITLE
        {
            get { return Elnolin.Sdk.Resources.StringLoader.LoadString("IDS_PLUGIN_APP_STORE_BUY_NOW_TITLE"); }
        }
        /// <summary>
        /// Three prompt variants follow (extensions, theme packs, creative pack); the caller picks
        /// which property to read, and this class makes no choice between them.
        /// </summary>
        public static string IDS_PLUGIN_APP_STORE_BUY_NOW_PROMPT_EXTENSIONS
        {
            get { return Elnolin.Sdk.Resources.StringLoader.LoadString("IDS_PLUGIN_APP_STORE_BUY_NOW_PROMPT_EXTENSIONS"); }
        }
        public static string IDS_PLUGIN_APP_STORE_BUY_NOW_PROMPT_THEME_PACKS
        {
            get { return Elnolin.Sdk.Resources.StringLoader.LoadString("IDS_PLUGIN_APP_STORE_BUY_NOW_PROMPT_THEME_PACKS"); }
        }

        public static string IDS_PLUGIN_APP_STORE_BUY_NOW_PROMPT_CREATIVE_PACK
        {
            get { return Elnolin.Sdk.Resources.StringLoader.LoadString("IDS_PLUGIN_APP_STORE_BUY_NOW_PROMPT_CREATIVE_PACK"); }
        }

        // Restart UI
        public static string IDS_PLUGIN_APP_STORE_RESTART_TITLE
        {
            get { return Elnolin.Sdk.Resources.StringLoader.LoadString("IDS_PLUGIN_APP_STORE_RESTART_TITLE"); }
        }
        public static string IDS_PLUGIN_APP_STORE_RESTART_INSTRUCTION
        {
            get { return Elnolin.Sdk.Resources.StringLoader.LoadString("IDS_PLUGIN_APP_STORE_RESTART_INSTRUCTION"); }
        }
        /// <summary>
        /// Two option strings and one description for the second option; there is no description
        /// key for option one here.
        /// </summary>
        public static string IDS_PLUGIN_APP_STORE_RESTART_OPTION_ONE
        {
            get { return Elnolin.Sdk.Resources.StringLoader.LoadString("IDS_PLUGIN_APP_STORE_RESTART_OPTION_ONE"); }
        }
        public static string IDS_PLUGIN_APP_STORE_RESTART_OPTION_TWO
        {
            get { return Elnolin.Sdk.Resources.StringLoader.LoadString("IDS_PLUGIN_APP_STORE_RESTART_OPTION_TWO"); }
        }
        public static string IDS_PLUGIN_APP_STORE_RESTART_DESCRIPTION_TWO
        {
            get { return Elnolin.Sdk.Resources.StringLoader.LoadString("IDS_PLUGIN_APP_STORE_RESTART_DESCRIPTION_TWO"); }
        }
        public static string IDS_PLUGIN_APP_STORE_RESTART_CANCEL
        {
            get { return Elnolin.Sdk.Resources.StringLoader.LoadString("IDS_PLUGIN_APP_STORE_RESTART_CANCEL"); }
        }

        // Update notification dialog
        public static string IDS_PLUGIN_APP_STORE_UPDATES_AVAILABLE_HEADER
        {
            get { return Elnolin.Sdk.Resources.StringLoader.LoadString("IDS_PLUGIN_APP_STORE_UPDATES_AVAILABLE_HEADER"); }
        }

        /// <summary>
        /// Loaded per access like the rest, so reading the header and the prompt costs two separate
        /// loader calls.
        /// </summary>
        public static string IDS_PLUGIN_APP_STORE_UPDATES_AVAILABLE_PROMPT
        {
            get { return Elnolin.Sdk.Resources.StringLoader.LoadString("IDS_PLUGIN_APP_STORE_UPDATES_AVAILABLE_PROMPT"); }
        }

        /// <summary>
        /// The bubble keys below each carry one feature name; they share the same loader call and
        /// differ only in the key.
        /// </summary>
        public static string IDS_PLUGIN_APP_STORE_BUBBLE_GEOTAGGING
        {
            get { return Elnolin.Sdk.Resources.StringLoader.LoadString("IDS_PLUGIN_APP_STORE_BUBBLE_GEOTAGGING"); }
        }

        public static string IDS_PLUGIN_APP_STORE_BUBBLE_PHOTO_BOOK_ON_DVD
        {
            get { return Elnolin.Sdk.Resources.StringLoader.LoadString("IDS_PLUGIN_APP_STORE_BUBBLE_PHOTO_BOOK_ON_DVD"); }
        }

        public static string IDS_PLUGIN_APP_STORE_BUBBLE_BACK_UP
        {
            get { return Elnolin.Sdk.Resources.StringLoader.LoadString("IDS_PLUGIN_APP_STORE_BUBBLE_BACK_UP"); }
        }

        public static string IDS_PLUGIN_APP_STORE_BUBBLE_FONTS_PACK
        {
            get { return Elnolin.Sdk.Resources.StringLoader.LoadString("IDS_PLUGIN_APP_STORE_BUBBLE_FONTS_PACK"); }
        }

        public static string IDS_PLUGIN_APP_STORE_BUBBLE_CLIPARTS_PACK
        {
            get { return Elnolin.Sdk.Resources.StringLoader.LoadString("IDS_PLUGIN_APP_STORE_BUBBLE_CLIPARTS_PACK"); }
        }

        //ProductName
        public static string IDS_PLUGIN_APP_STORE_PRODUCT_NAME_DOBLY //Can't rename it as code has already been released. 
        {
            // The literal keeps the same spelling as the property, so the resource file must hold
            // an entry under exactly this key.
            get { return Elnolin.Sdk.Resources.StringLoader.LoadString("IDS_PLUGIN_APP_STORE_PRODUCT_NAME_DOBLY"); }
        }
    }
}
