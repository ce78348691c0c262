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
        public static string RecodeCoreButtonChange => StringLoader.LoadString("RecodeCoreButtonChange");
        public static string RecodeCoreButtonDeleteAllJobs => StringLoader.LoadString("RecodeCoreButtonDeleteAllJobs");
        public static string RecodeCoreButtonEditVideo => StringLoader.LoadString("RecodeCoreButtonEditVideo");
        public static string RecodeCoreButtonRefresh => StringLoader.LoadString("RecodeCoreButtonRefresh");
        public static string RecodeCoreButtonRemove => StringLoader.LoadString("RecodeCoreButtonRemove");
        public static string RecodeCoreButtonRestartJob => StringLoader.LoadString("RecodeCoreButtonRestartJob");
        public static string RecodeCoreButtonStartJob => StringLoader.LoadString("RecodeCoreButtonStartJob");
        public static string RecodeCoreButtonStartPauseAllJobs => StringLoader.LoadString("RecodeCoreButtonStartPauseAllJobs");
        public static string RecodeCoreLinkBurnRightsDownload => StringLoader.LoadString("RecodeCoreLinkBurnRightsDownload");
        public static string RecodeCoreMenuHelp => StringLoader.LoadString("RecodeCoreMenuHelp");
        public static string RecodeCoreMenuTools => StringLoader.LoadString("RecodeCoreMenuTools");
        public static string RecodeCoreOptionsCheckBoxKeepMenusInOriginalQuality => StringLoader.LoadString("RecodeCoreOptionsCheckBoxKeepMenusInOriginalQuality");
        public static string RecodeCoreOptionsCheckBoxLaunchMiniHub => StringLoader.LoadString("RecodeCoreOptionsCheckBoxLaunchMiniHub");
        public static string RecodeCoreOptionsCheckBoxLimitImportingFiles => StringLoader.LoadString("RecodeCoreOptionsCheckBoxLimitImportingFiles");
        public static string RecodeCoreOptionsCheckBoxMutePlayback => StringLoader.LoadString("RecodeCoreOptionsCheckBoxMutePlayback");
        public static string RecodeCoreOptionsCheckBoxPreselectAudioLanguages => StringLoader.LoadString("RecodeCoreOptionsCheckBoxPreselectAudioLanguages");
        public static string RecodeCoreOptionsCheckBoxPreselectSubtitleLanguages => StringLoader.LoadString("RecodeCoreOptionsCheckBoxPreselectSubtitleLanguages");
        public static string RecodeCoreOptionsCheckBoxPreventSleepMode => StringLoader.LoadString("RecodeCoreOptionsCheckBoxPreventSleepMode");
        public static string RecodeCoreOptionsCheckBoxSendEmail => StringLoader.LoadString("RecodeCoreOptionsCheckBoxSendEmail");
        public static string RecodeCoreOptionsCheckBoxShowBalloonTip => StringLoader.LoadString("RecodeCoreOptionsCheckBoxShowBalloonTip");
        public static string RecodeCoreOptionsTabAudio => StringLoader.LoadString("RecodeCoreOptionsTabAudio");
        public static string RecodeCoreWindowButtonOK => StringLoader.LoadString("RecodeCoreWindowButtonOK");
        public static string RecodeCoreWindowButtonReset => StringLoader.LoadString("RecodeCoreWindowButtonReset");
    }
}
