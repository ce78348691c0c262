/*
 * Exposes each display string as a static read-only property whose getter looks the string up
 * under a key spelled exactly like the property. Nothing is cached here, so every read calls
 * StringLoader.LoadString again. x:Static reads a property once when the markup loads, so text
 * shown that way keeps the value of that moment. The members fall into groups by name prefix, such
 * as buttons, labels, window buttons and options entries, but their order has no effect on any
 * lookup.
 */
using Ellemex.Recode.Resources;

namespace Ellemex.Recode.Controls.Unmanaged
{
    /// <summary>
    /// The display strings the views bind with x:Static, each looked up by its name in the
    /// application's string resources.
    /// </summary>
    public static class DisplayStringLookup
    {
        /// <summary>
        /// The key is a literal string, so renaming a property does not change the key it looks up.
        /// Every x:Static reference uses the property name and must be renamed with it, or that
        /// markup fails to load.
        /// </summary>
        public static string RecodeCoreButtonAddDisc => StringLoader.LoadString("RecodeCoreButtonAddDisc");
        /// <summary>
        /// For example, reading RecodeCoreButtonFileTargetBrowse calls
        /// LoadString("RecodeCoreButtonFileTargetBrowse") and returns whatever that call returns,
        /// with no fallback added here.
        /// </summary>
        public static string RecodeCoreButtonFileTargetBrowse => StringLoader.LoadString("RecodeCoreButtonFileTargetBrowse");
        public static string RecodeCoreContentPrimaryActionFilmstripButton => StringLoader.LoadString("RecodeCoreContentPrimaryActionFilmstripButton");
        public static string RecodeCoreLabelNumberOfCopies => StringLoader.LoadString("RecodeCoreLabelNumberOfCopies");
        public static string RecodeCoreLabelVolumeLabel => StringLoader.LoadString("RecodeCoreLabelVolumeLabel");
        /// <summary>
        /// Window buttons are spread over the list: Cancel and DoneCaption here, OK and Reset
        /// further down. Position in the class has no effect, so new entries can go anywhere.
        /// </summary>
        public static string RecodeCoreWindowButtonCancel => StringLoader.LoadString("RecodeCoreWindowButtonCancel");
        public static string RecodeCoreWindowButtonDoneCaption => StringLoader.LoadString("RecodeCoreWindowButtonDoneCaption");
        public static string RecodeCoreButtonChange => StringLoader.LoadString("RecodeCoreButtonChange");
        /// <summary>
        /// A new entry forwards only its key. The text itself has to exist in the string resources
        /// under that same key.
        /// </summary>
        public static string RecodeCoreButtonDeleteAllJobs => StringLoader.LoadString("RecodeCoreButtonDeleteAllJobs");
        public static string RecodeCoreButtonEditVideo => StringLoader.LoadString("RecodeCoreButtonEditVideo");
        public static string RecodeCoreButtonRefresh => StringLoader.LoadString("RecodeCoreButtonRefresh");
        public static string RecodeCoreButtonRemove => StringLoader.LoadString("RecodeCoreButtonRemove");
        public static string RecodeCoreButtonRestartJob => StringLoader.LoadString("RecodeCoreButtonRestartJob");
        public static string RecodeCoreButtonStartJob => StringLoader.LoadString("RecodeCoreButtonStartJob");
        public static string RecodeCoreButtonStartPauseAllJobs => StringLoader.LoadString("RecodeCoreButtonStartPauseAllJobs");
        /// <summary>
        /// The options check-box entries supply only caption text. Check state and where it is
        /// stored are not part of this class.
        /// </summary>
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
        public static string RecodeCoreButtonAdd => StringLoader.LoadString("RecodeCoreButtonAdd");
        public static string RecodeCoreLabelAudioBitrate => StringLoader.LoadString("RecodeCoreLabelAudioBitrate");
        public static string RecodeCoreLabelAudioCodec => StringLoader.LoadString("RecodeCoreLabelAudioCodec");
        public static string RecodeCoreLabelBurnRightsAccess => StringLoader.LoadString("RecodeCoreLabelBurnRightsAccess");
        public static string RecodeCoreLabelFileName => StringLoader.LoadString("RecodeCoreLabelFileName");
        public static string RecodeCoreLabelFileSize => StringLoader.LoadString("RecodeCoreLabelFileSize");
        public static string RecodeCoreLabelResolution => StringLoader.LoadString("RecodeCoreLabelResolution");
        public static string RecodeCoreLabelTitle => StringLoader.LoadString("RecodeCoreLabelTitle");
        public static string RecodeCoreLabelVideoBitrate => StringLoader.LoadString("RecodeCoreLabelVideoBitrate");
        public static string RecodeCoreLabelVideoCodec => StringLoader.LoadString("RecodeCoreLabelVideoCodec");
        public static string RecodeCoreLinkImportOnlineVideoInfo => StringLoader.LoadString("RecodeCoreLinkImportOnlineVideoInfo");
        public static string RecodeCoreOptionsLabelAddAudioLanguage => StringLoader.LoadString("RecodeCoreOptionsLabelAddAudioLanguage");
        public static string RecodeCoreOptionsLabelAddSubtitleLanguage => StringLoader.LoadString("RecodeCoreOptionsLabelAddSubtitleLanguage");
        public static string RecodeCoreOptionsLabelDefaultOutputFolder => StringLoader.LoadString("RecodeCoreOptionsLabelDefaultOutputFolder");
        public static string RecodeCoreOptionsLabelJobsFinished => StringLoader.LoadString("RecodeCoreOptionsLabelJobsFinished");
        public static string RecodeCoreOptionsLabelMediaPlayer => StringLoader.LoadString("RecodeCoreOptionsLabelMediaPlayer");
        public static string RecodeCoreOptionsLabelPreferredAudioFormat => StringLoader.LoadString("RecodeCoreOptionsLabelPreferredAudioFormat");
        public static string RecodeCoreOptionsLabelTempFolder => StringLoader.LoadString("RecodeCoreOptionsLabelTempFolder");
        /// <summary>
        /// Each sub-title entry follows the same rule as every other member. For example,
        /// RecodeCoreOptionsSubTitleFolders reads the key "RecodeCoreOptionsSubTitleFolders" on
        /// each access.
        /// </summary>
        public static string RecodeCoreOptionsSubTitleAudioLanguages => StringLoader.LoadString("RecodeCoreOptionsSubTitleAudioLanguages");
        public static string RecodeCoreOptionsSubTitleDvdMenus => StringLoader.LoadString("RecodeCoreOptionsSubTitleDvdMenus");
        public static string RecodeCoreOptionsSubTitleFolders => StringLoader.LoadString("RecodeCoreOptionsSubTitleFolders");
        public static string RecodeCoreOptionsSubTitleImport => StringLoader.LoadString("RecodeCoreOptionsSubTitleImport");
        public static string RecodeCoreOptionsSubTitleMediaBrowser => StringLoader.LoadString("RecodeCoreOptionsSubTitleMediaBrowser");
        public static string RecodeCoreOptionsSubTitleMediaPlayer => StringLoader.LoadString("RecodeCoreOptionsSubTitleMediaPlayer");
        public static string RecodeCoreOptionsSubTitleNotifications => StringLoader.LoadString("RecodeCoreOptionsSubTitleNotifications");
        public static string RecodeCoreOptionsSubTitlePlayback => StringLoader.LoadString("RecodeCoreOptionsSubTitlePlayback");
        public static string RecodeCoreOptionsSubTitlePowerManagement => StringLoader.LoadString("RecodeCoreOptionsSubTitlePowerManagement");
        /// <summary>
        /// These are static members of a static class, so they are reached through the type name
        /// only, as x:Static requires, and no instance exists to hold any state.
        /// </summary>
        public static string RecodeCoreOptionsSubTitleSubtitleLanguages => StringLoader.LoadString("RecodeCoreOptionsSubTitleSubtitleLanguages");
    }
}
