using Ellemex.Recode.Resources;

namespace Ellemex.Recode.Controls.Unmanaged
{
    /// <summary>
    /// The display strings the views bind with x:Static, each looked up by its name in the
    /// application's string resources.
    /// </summary>
    public static class DisplayStringLookup
    {
        public static string RecodeCoreButtonAddDisc => StringLoader.LoadString("RecodeCoreButtonAddDisc");
        public static string RecodeCoreButtonFileTargetBrowse => StringLoader.LoadString("RecodeCoreButtonFileTargetBrowse");
        public static string RecodeCoreContentPrimaryActionFilmstripButton => StringLoader.LoadString("RecodeCoreContentPrimaryActionFilmstripButton");
        public static string RecodeCoreLabelNumberOfCopies => StringLoader.LoadString("RecodeCoreLabelNumberOfCopies");
        public static string RecodeCoreLabelVolumeLabel => StringLoader.LoadString("RecodeCoreLabelVolumeLabel");
        public static string RecodeCoreWindowButtonCancel => StringLoader.LoadString("RecodeCoreWindowButtonCancel");
        public static string RecodeCoreWindowButtonDoneCaption => StringLoader.LoadString("RecodeCoreWindowButtonDoneCaption");
    }
}
