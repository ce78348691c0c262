/*
 * Exposes the disc copy plugin's localized text as static string properties, each of which hands
 * its own name as the key to StringLoader.LoadString. Other classes in the plugin read these
 * properties instead of holding literal text, as the sidebar category and the start page task do.
 * The class keeps no state and checks no key ahead of time. Each key is looked up only when its
 * property is read, so a mistyped key goes unnoticed until that property is used.
 */
using Elnolin.Sdk.Resources;
using System.Diagnostics.CodeAnalysis;

namespace Elnolin.Plugins.DiscCopy.Resources
{
    /// <summary>
    /// CA1811 reports code that nothing in the assembly calls. Suppressing it for the whole class
    /// keeps the analyzer quiet about any of these properties that have no reader yet.
    /// </summary>
    [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
    internal static class Strings
    {
        /// <summary>
        /// Every getter calls LoadString again on each access, and this class stores no result, so
        /// reading a property in a loop repeats the lookup each time. When adding an entry, keep
        /// the key string identical to the property name, as every existing entry does. This title
        /// is read once, in DiscCopySidebarCategory's constructor, so the sidebar keeps whatever
        /// text came back at that moment.
        /// </summary>
        public static string IDS_DISCCOPYPLUGIN_TITLE { get { return StringLoader.LoadString("IDS_DISCCOPYPLUGIN_TITLE"); } }
        public static string IDS_DISCCOPYPLUGIN_COPY_DISC { get { return StringLoader.LoadString("IDS_DISCCOPYPLUGIN_COPY_DISC"); } }
        public static string IDS_DISCCOPYPLUGIN_SOURCE_DRIVE { get { return StringLoader.LoadString("IDS_DISCCOPYPLUGIN_SOURCE_DRIVE"); } }
        public static string IDS_DISCCOPYPLUGIN_TARGET_DRIVE { get { return StringLoader.LoadString("IDS_DISCCOPYPLUGIN_TARGET_DRIVE"); } }
        public static string IDS_DISCCOPYPLUGIN_DISC_NAME { get { return StringLoader.LoadString("IDS_DISCCOPYPLUGIN_DISC_NAME"); } }
        public static string IDS_DISCCOPYPLUGIN_INSERT_DISC { get { return StringLoader.LoadString("IDS_DISCCOPYPLUGIN_INSERT_DISC"); } }
        public static string IDS_DISCCOPYPLUGIN_INSERT_SOURCE_DISC { get { return StringLoader.LoadString("IDS_DISCCOPYPLUGIN_INSERT_SOURCE_DISC"); } }
        public static string IDS_DISCCOPYPLUGIN_INSERT_TARGET_DISC { get { return StringLoader.LoadString("IDS_DISCCOPYPLUGIN_INSERT_TARGET_DISC"); } }
        public static string IDS_DISCCOPYPLUGIN_START_DISC { get { return StringLoader.LoadString("IDS_DISCCOPYPLUGIN_START_DISC"); } }
        public static string IDS_DISCCOPYPLUGIN_NO_DRIVES { get { return StringLoader.LoadString("IDS_DISCCOPYPLUGIN_NO_DRIVES"); } }

        /// <summary>
        /// Blank lines split the keys into groups by what their names describe; placing a new key
        /// with its group keeps them easy to find.
        /// </summary>
        public static string IDS_DISCCOPYPLUGIN_COPY_SUCCESSFUL { get { return StringLoader.LoadString("IDS_DISCCOPYPLUGIN_COPY_SUCCESSFUL"); } }
        public static string IDS_DISCCOPYPLUGIN_COPY_NOT_SUCCESSFUL { get { return StringLoader.LoadString("IDS_DISCCOPYPLUGIN_COPY_NOT_SUCCESSFUL"); } }
        public static string IDS_DISCCOPYPLUGIN_BURN_USER_ABORT { get { return StringLoader.LoadString("IDS_DISCCOPYPLUGIN_BURN_USER_ABORT"); } }
        public static string IDS_DISCCOPYPLUGIN_COPY_USER_ABORT { get { return StringLoader.LoadString("IDS_DISCCOPYPLUGIN_COPY_USER_ABORT"); } }
        public static string IDS_DISCCOPYPLUGIN_LOOKING_FOR_ADVANCED_COPY_FEATURES { get { return StringLoader.LoadString("IDS_DISCCOPYPLUGIN_LOOKING_FOR_ADVANCED_COPY_FEATURES"); } }
        public static string IDS_DISCCOPYPLUGIN_WAITING_FOR_TARGET_DISC { get { return StringLoader.LoadString("IDS_DISCCOPYPLUGIN_WAITING_FOR_TARGET_DISC"); } }
        public static string IDS_DISCCOPYPLUGIN_NUMBER_OF_COPIES { get { return StringLoader.LoadString("IDS_DISCCOPYPLUGIN_NUMBER_OF_COPIES"); } }
        /// <summary>
        /// DiscCopyStartPageTask.Title reads this on every get, so unlike the sidebar title it is
        /// fetched again each time the start page asks for it.
        /// </summary>
        public static string IDS_DISCCOPYPLUGIN_STARTPAGE_TASK { get { return StringLoader.LoadString("IDS_DISCCOPYPLUGIN_STARTPAGE_TASK"); } }
        public static string IDS_DISCCOPYPLUGIN_STARTPAGE_TASK_TOOLTIP { get { return StringLoader.LoadString("IDS_DISCCOPYPLUGIN_STARTPAGE_TASK_TOOLTIP"); } }
        public static string IDS_DISCCOPYPLUGIN_CANCEL_BURN_CAPTION { get { return StringLoader.LoadString("IDS_DISCCOPYPLUGIN_CANCEL_BURN_CAPTION"); } }
        public static string IDS_DISCCOPYPLUGIN_CANCEL_READ_CAPTION { get { return StringLoader.LoadString("IDS_DISCCOPYPLUGIN_CANCEL_READ_CAPTION"); } }
        public static string IDS_DISCCOPYPLUGIN_ABORT_WARNING { get { return StringLoader.LoadString("IDS_DISCCOPYPLUGIN_ABORT_WARNING"); } }
        public static string IDS_DISCCOPYPLUGIN_ABORT_READ_WARNING { get { return StringLoader.LoadString("IDS_DISCCOPYPLUGIN_ABORT_READ_WARNING"); } }

        /// <summary>
        /// Keys with ERROR in their names are gathered in this block.
        /// </summary>
        public static string IDS_DISCCOPYPLUGIN_ERROR_DISC_NOT_READABLE_OR_COPY_PROTECTED { get { return StringLoader.LoadString("IDS_DISCCOPYPLUGIN_ERROR_DISC_NOT_READABLE_OR_COPY_PROTECTED"); } }
        public static string IDS_DISCCOPYPLUGIN_ERROR_DISC_EMPTY_SOURCE { get { return StringLoader.LoadString("IDS_DISCCOPYPLUGIN_ERROR_DISC_EMPTY_SOURCE"); } }
        public static string IDS_DISCCOPYPLUGIN_ERROR_DISC_FORMAT_IS_INCOMPATIBLE { get { return StringLoader.LoadString("IDS_DISCCOPYPLUGIN_ERROR_DISC_FORMAT_IS_INCOMPATIBLE"); } }
        public static string IDS_DISCCOPYPLUGIN_ERROR_NOT_ENOUGH_SPACE_FOR_TEMP_IMAGE { get { return StringLoader.LoadString("IDS_DISCCOPYPLUGIN_ERROR_NOT_ENOUGH_SPACE_FOR_TEMP_IMAGE"); } }
        public static string IDS_DISCCOPYPLUGIN_ERROR_DISC_NOT_WRITABLE { get { return StringLoader.LoadString("IDS_DISCCOPYPLUGIN_ERROR_DISC_NOT_WRITABLE"); } }
        public static string IDS_DISCCOPYPLUGIN_ERROR_DISC_LOWER_CAPACITY { get { return StringLoader.LoadString("IDS_DISCCOPYPLUGIN_ERROR_DISC_LOWER_CAPACITY"); } }

        /// <summary>
        /// The nine numbered keys are separate properties rather than an indexed lookup, so a
        /// caller that wants to cycle through them must name each one. Adding a tenth needs both a
        /// new property here and a resource entry under the same key.
        /// </summary>
        public static string IDS_DISCCOPYPLUGIN_ADVERTISING_1 { get { return StringLoader.LoadString("IDS_DISCCOPYPLUGIN_ADVERTISING_1"); } }
        public static string IDS_DISCCOPYPLUGIN_ADVERTISING_2 { get { return StringLoader.LoadString("IDS_DISCCOPYPLUGIN_ADVERTISING_2"); } }
        public static string IDS_DISCCOPYPLUGIN_ADVERTISING_3 { get { return StringLoader.LoadString("IDS_DISCCOPYPLUGIN_ADVERTISING_3"); } }
        public static string IDS_DISCCOPYPLUGIN_ADVERTISING_4 { get { return StringLoader.LoadString("IDS_DISCCOPYPLUGIN_ADVERTISING_4"); } }
        public static string IDS_DISCCOPYPLUGIN_ADVERTISING_5 { get { return StringLoader.LoadString("IDS_DISCCOPYPLUGIN_ADVERTISING_5"); } }
        public static string IDS_DISCCOPYPLUGIN_ADVERTISING_6 { get { return StringLoader.LoadString("IDS_DISCCOPYPLUGIN_ADVERTISING_6"); } }
        public static string IDS_DISCCOPYPLUGIN_ADVERTISING_7 { get { return StringLoader.LoadString("IDS_DISCCOPYPLUGIN_ADVERTISING_7"); } }
        public static string IDS_DISCCOPYPLUGIN_ADVERTISING_8 { get { return StringLoader.LoadString("IDS_DISCCOPYPLUGIN_ADVERTISING_8"); } }
        public static string IDS_DISCCOPYPLUGIN_ADVERTISING_9 { get { return StringLoader.LoadString("IDS_DISCCOPYPLUGIN_ADVERTISING_9"); } }
    }
}
