// Stand-in for the suite's host SDK (MediaHub.Sdk), which the first commit lacks.
// Strings: the SDK's own string ids, each loaded through StringLoader on every read (the SDK's
// string table is not part of the first commit, so the ids come back as they are).

namespace Elnolin.Sdk.Resources
{
    public static class Strings
    {
        public static string IDS_DISC_BURNER_NOT_AVAILABLE_TOOLTIP { get { return StringLoader.LoadString("IDS_DISC_BURNER_NOT_AVAILABLE_TOOLTIP"); } }
        public static string IDS_CANNOT_CLOSE_BUT_CAN_ABORT { get { return StringLoader.LoadString("IDS_CANNOT_CLOSE_BUT_CAN_ABORT"); } }
        public static string IDS_CANNOT_CLOSE_CANNOT_ABORT { get { return StringLoader.LoadString("IDS_CANNOT_CLOSE_CANNOT_ABORT"); } }
        public static string IDS_WELCOME_TO_APPNAME_FORMAT { get { return StringLoader.LoadString("IDS_WELCOME_TO_APPNAME_FORMAT"); } }
        public static string IDS_STARTPAGE_TASKGROUP_LIBRARY { get { return StringLoader.LoadString("IDS_STARTPAGE_TASKGROUP_LIBRARY"); } }
        public static string IDS_STARTPAGE_TASKGROUP_BURN { get { return StringLoader.LoadString("IDS_STARTPAGE_TASKGROUP_BURN"); } }
        public static string IDS_OPTIONDLG_INDEXED_FOLDERS_WIZARDBUTTON { get { return StringLoader.LoadString("IDS_OPTIONDLG_INDEXED_FOLDERS_WIZARDBUTTON"); } }
    }
}
