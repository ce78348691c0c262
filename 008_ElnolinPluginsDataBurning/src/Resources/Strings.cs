/*
 * Exposes the plugin's localized text as static read-only properties, each passing its own name,
 * spelled out as a string literal, to StringLoader.LoadString. Nothing is cached here, so every
 * read goes through the loader again. The property name and the literal key are kept in step by
 * hand, so renaming one without the other makes the property load a different resource. The
 * sidebar category and the start page task read their titles from here. DataBurningStartPageTask
 * also uses a Strings class in Elnolin.Sdk.Resources, which has the same simple name.
 */
using Elnolin.Sdk.Resources;
using System.Diagnostics.CodeAnalysis;

namespace Elnolin.Plugins.DataBurning.Resources
{
    /// <summary>
    /// A complete list of DataBurningPlugin string constants (resources) to allow easy, Intellisense-like access
    /// </summary>
    static class Strings
    {
        /// <summary>
        /// The class has no access modifier, so it is internal. Code analysis may report any
        /// property it sees as uncalled, and every property carries this suppression for that
        /// reason. Adding a string means copying the attribute and the property, then setting the
        /// key literal to exactly the new property name.
        /// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static string IDS_DATABURNINGPLUGIN_TITLE {get {return StringLoader.LoadString("IDS_DATABURNINGPLUGIN_TITLE");}}
        [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static string IDS_DATABURNINGPLUGIN_TOP_LEVEL {get {return StringLoader.LoadString("IDS_DATABURNINGPLUGIN_TOP_LEVEL");}}
        [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static string IDS_DATABURNINGPLUGIN_CONTENT_HEADER {get {return StringLoader.LoadString("IDS_DATABURNINGPLUGIN_CONTENT_HEADER");}}
        [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static string IDS_DATABURNINGPLUGIN_DEVICE_HEADER {get {return StringLoader.LoadString("IDS_DATABURNINGPLUGIN_DEVICE_HEADER");}}
        /// <summary>
        /// Like every entry, this returns whatever the loader yields for the key on each access.
        /// Callers that compare or store the text get the value current at that moment.
        /// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static string IDS_DATABURNINGPLUGIN_NO_DEVICES_AVAILABLE {get {return StringLoader.LoadString("IDS_DATABURNINGPLUGIN_NO_DEVICES_AVAILABLE");}}
        [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static string IDS_DATABURNINGPLUGIN_BURN_SUCCESSFUL {get {return StringLoader.LoadString("IDS_DATABURNINGPLUGIN_BURN_SUCCESSFUL");}}
        [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static string IDS_DATABURNINGPLUGIN_BURN_NOT_SUCCESSFUL {get {return StringLoader.LoadString("IDS_DATABURNINGPLUGIN_BURN_NOT_SUCCESSFUL");}}
        [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static string IDS_DATABURNINGPLUGIN_DISC_NOT_WRITABLE {get {return StringLoader.LoadString("IDS_DATABURNINGPLUGIN_DISC_NOT_WRITABLE");}}
        [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static string IDS_DATABURNINGPLUGIN_DISC_NOT_ERASABLE {get {return StringLoader.LoadString("IDS_DATABURNINGPLUGIN_DISC_NOT_ERASABLE");}}
        [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static string IDS_DATABURNINGPLUGIN_BURN_USER_ABORT {get {return StringLoader.LoadString("IDS_DATABURNINGPLUGIN_BURN_USER_ABORT");}}
        [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static string IDS_DATABURNINGPLUGIN_SELECT_FILES {get {return StringLoader.LoadString("IDS_DATABURNINGPLUGIN_SELECT_FILES");}}
        [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static string IDS_DATABURNINGPLUGIN_LEAVE_MESSAGE {get {return StringLoader.LoadString("IDS_DATABURNINGPLUGIN_LEAVE_MESSAGE");}}
        /// <summary>
        /// Only the spacing inside the braces differs from the entries above. The lookup works the
        /// same way: the literal key equals the property name.
        /// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static string IDS_DATABURNINGPLUGIN_LOOKING_FOR_ADVANCED_BURN_FEATURES { get { return StringLoader.LoadString("IDS_DATABURNINGPLUGIN_LOOKING_FOR_ADVANCED_BURN_FEATURES"); } }
        [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static string IDS_DATABURNINGPLUGIN_ERROR_DISC_FORMAT_IS_INCOMPATIBLE { get { return StringLoader.LoadString("IDS_DATABURNINGPLUGIN_ERROR_DISC_FORMAT_IS_INCOMPATIBLE"); } }

        // Start Page Task
        [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static string IDS_DATABURNINGPLUGIN_STARTPAGE_TASK { get { return StringLoader.LoadString("IDS_DATABURNINGPLUGIN_STARTPAGE_TASK"); } }
        /// <summary>
        /// This key forms a pair with the start page task title above. DataBurningStartPageTask
        /// takes its own tooltip from the SDK's string class, not from this property.
        /// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static string IDS_DATABURNINGPLUGIN_STARTPAGE_TASK_TOOLTIP { get { return StringLoader.LoadString("IDS_DATABURNINGPLUGIN_STARTPAGE_TASK_TOOLTIP"); } }
        /// <summary>
        /// The name is used as it stands. Its key literal repeats the property name exactly, the
        /// same as in every other entry.
        /// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static string IDS_DATABURNINGPLUGIN_BURN_WITH_NBR { get { return StringLoader.LoadString("IDS_DATABURNINGPLUGIN_BURN_WITH_NBR"); } }
        [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static string IDS_DATABURNINGPLUGIN_ABORT_WARNING { get { return StringLoader.LoadString("IDS_DATABURNINGPLUGIN_ABORT_WARNING"); } }
        [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static string IDS_DATABURNINGPLUGIN_CANCEL_BURN_CAPTION { get { return StringLoader.LoadString("IDS_DATABURNINGPLUGIN_CANCEL_BURN_CAPTION"); } }
        /// <summary>
        /// This key has no DATABURNINGPLUGIN prefix. The two entries below also lack it. They are
        /// still looked up through the same StringLoader call.
        /// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static string IDS_ADD_CONTENT { get { return StringLoader.LoadString("IDS_ADD_CONTENT"); } }

        /// <summary>
        /// This and the next property are a pair of keys under the same unprefixed naming, each
        /// loaded on every read.
        /// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static string IDS_BURNING_ROM_APP_OPEN { get { return StringLoader.LoadString("IDS_BURNING_ROM_APP_OPEN"); } }
        [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static string IDS_BURNING_ROM_APP_NOT_OPENED { get { return StringLoader.LoadString("IDS_BURNING_ROM_APP_NOT_OPENED"); } }
    }
}
