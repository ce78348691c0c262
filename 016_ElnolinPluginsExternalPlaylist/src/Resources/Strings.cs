/*
 * Typed accessors for the plugin's localized strings. Each property passes its matching StringId
 * key to StringLoader.LoadString on every read. Nothing is cached here, so each access performs
 * the lookup again.
 */
using Elnolin.Sdk.Resources;

namespace Elnolin.Plugins.ExternalPlaylist.Resources
{
    using System.Diagnostics.CodeAnalysis;

    internal static class Strings
    {
        /// <summary>
        /// The attribute only silences the code-analysis warning for members that may have no
        /// callers.
        /// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static string IDS_EXTERNALPLAYLISTPLUGIN_OPTIONDLG_EXTERNAL_PLAYLIST
        {
            get
            {
                return StringLoader.LoadString(StringId.IDS_EXTERNALPLAYLISTPLUGIN_OPTIONDLG_EXTERNAL_PLAYLIST);
            }
        }

        [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static string IDS_EXTERNALPLAYLISTPLUGIN_OPTIONDLG_LINK_TO_ITUNES_AND_WMP
        {
            get
            {
                return StringLoader.LoadString(StringId.IDS_EXTERNALPLAYLISTPLUGIN_OPTIONDLG_LINK_TO_ITUNES_AND_WMP);
            }
        }

        [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static string IDS_EXTERNALPLAYLISTPLUGIN_TOOLTIP_WMP
        {
            get
            {
                return StringLoader.LoadString(StringId.IDS_EXTERNALPLAYLISTPLUGIN_TOOLTIP_WMP);
            }
        }

        /// <summary>
        /// ITunesPlaylistSidebarItem uses this string as a composite format for String.Format, with
        /// the playlist name as the only argument.
        /// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static string IDS_EXTERNALPLAYLISTPLUGIN_TOOLTIP_ITUNES
        {
            get
            {
                return StringLoader.LoadString(StringId.IDS_EXTERNALPLAYLISTPLUGIN_TOOLTIP_ITUNES);
            }
        }
    }
}
