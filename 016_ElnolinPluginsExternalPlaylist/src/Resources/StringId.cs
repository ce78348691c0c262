/*
 * Resource keys for the plugin's localized strings. Each constant's value equals its own name, and
 * Strings passes these keys to StringLoader to fetch the text.
 */
namespace Elnolin.Plugins.ExternalPlaylist.Resources
{
    internal static class StringId
    {
        public const string IDS_EXTERNALPLAYLISTPLUGIN_OPTIONDLG_EXTERNAL_PLAYLIST = "IDS_EXTERNALPLAYLISTPLUGIN_OPTIONDLG_EXTERNAL_PLAYLIST";
        public const string IDS_EXTERNALPLAYLISTPLUGIN_OPTIONDLG_LINK_TO_ITUNES_AND_WMP = "IDS_EXTERNALPLAYLISTPLUGIN_OPTIONDLG_LINK_TO_ITUNES_AND_WMP";
        public const string IDS_EXTERNALPLAYLISTPLUGIN_TOOLTIP_WMP = "IDS_EXTERNALPLAYLISTPLUGIN_TOOLTIP_WMP";
        public const string IDS_EXTERNALPLAYLISTPLUGIN_TOOLTIP_ITUNES = "IDS_EXTERNALPLAYLISTPLUGIN_TOOLTIP_ITUNES";
    }
}
