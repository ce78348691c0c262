// Stand-in for the suite's host SDK (MediaHub.Sdk), which the first commit lacks.
// Strings: the SDK's own string ids, each loaded through StringLoader on every read (no dictionary
// holds the SDK's strings, so the ids come back as they are).

namespace Elnolin.Sdk.Resources
{
    /// <summary>
    /// Each property passes its own name as the id to StringLoader.LoadString and caches nothing. A
    /// dictionary merged into the application's resources after start therefore changes what later
    /// reads return, while an id that no dictionary holds reads back unchanged.
    /// </summary>
    public static class Strings
    {
        public static string IDS_DISC_BURNER_NOT_AVAILABLE_TOOLTIP { get { return StringLoader.LoadString("IDS_DISC_BURNER_NOT_AVAILABLE_TOOLTIP"); } }
        public static string IDS_CANNOT_CLOSE_BUT_CAN_ABORT { get { return StringLoader.LoadString("IDS_CANNOT_CLOSE_BUT_CAN_ABORT"); } }
        public static string IDS_CANNOT_CLOSE_CANNOT_ABORT { get { return StringLoader.LoadString("IDS_CANNOT_CLOSE_CANNOT_ABORT"); } }
        public static string IDS_WELCOME_TO_APPNAME_FORMAT { get { return StringLoader.LoadString("IDS_WELCOME_TO_APPNAME_FORMAT"); } }
        public static string IDS_STARTPAGE_TASKGROUP_LIBRARY { get { return StringLoader.LoadString("IDS_STARTPAGE_TASKGROUP_LIBRARY"); } }
        public static string IDS_STARTPAGE_TASKGROUP_BURN { get { return StringLoader.LoadString("IDS_STARTPAGE_TASKGROUP_BURN"); } }
        public static string IDS_MEDIAITEM_SEARCHEMPTY { get { return StringLoader.LoadString("IDS_MEDIAITEM_SEARCHEMPTY"); } }
        public static string IDS_OPTIONDLG_INDEXED_FOLDERS_WIZARDBUTTON { get { return StringLoader.LoadString("IDS_OPTIONDLG_INDEXED_FOLDERS_WIZARDBUTTON"); } }
        public static string IDS_ADVERTISEMENT_1_PLAYLIST_OR_ALBUM_PART_ONE { get { return StringLoader.LoadString("IDS_ADVERTISEMENT_1_PLAYLIST_OR_ALBUM_PART_ONE"); } }
        public static string IDS_ADVERTISEMENT_1_PLAYLIST_OR_ALBUM_PART_TWO { get { return StringLoader.LoadString("IDS_ADVERTISEMENT_1_PLAYLIST_OR_ALBUM_PART_TWO"); } }
        public static string IDS_ADVERTISEMENT_20_PHOTO_OR_MUSIC_PART_ONE { get { return StringLoader.LoadString("IDS_ADVERTISEMENT_20_PHOTO_OR_MUSIC_PART_ONE"); } }
        public static string IDS_ADVERTISEMENT_20_PHOTO_OR_MUSIC_PART_TWO { get { return StringLoader.LoadString("IDS_ADVERTISEMENT_20_PHOTO_OR_MUSIC_PART_TWO"); } }
        public static string IDS_ELLEMEX_EXTENSION_REQUIRED { get { return StringLoader.LoadString("IDS_ELLEMEX_EXTENSION_REQUIRED"); } }
        public static string IDS_DELETE_FILE { get { return StringLoader.LoadString("IDS_DELETE_FILE"); } }
        public static string IDS_DELETE_FILES { get { return StringLoader.LoadString("IDS_DELETE_FILES"); } }
        public static string IDS_RENAME_FILE { get { return StringLoader.LoadString("IDS_RENAME_FILE"); } }
        public static string IDS_RENAME_FILES { get { return StringLoader.LoadString("IDS_RENAME_FILES"); } }
        public static string IDS_UNNAMED { get { return StringLoader.LoadString("IDS_UNNAMED"); } }
        public static string IDS_REMOVE_ITEM { get { return StringLoader.LoadString("IDS_REMOVE_ITEM"); } }
    }
}
