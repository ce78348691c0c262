/*
 * Asks the user to choose one media kind when a scan found several. Each flag set in the mask adds
 * one localized task with an icon, and the picked task's value becomes the dialog's result.
 */
using Ellemex.Recode.CommonContracts;
using Ellemex.Recode.Resources;

namespace Ellemex.Recode.Dialogs
{
    class SelectMediaSourceDlg : CustomTaskListDlg<MediaSourceType>
    {
        /// <summary>
        /// Unknown goes to the base, and the scanner treats a Result of Unknown as the user
        /// cancelling.
        /// </summary>
        public SelectMediaSourceDlg(MediaSourceType mediaSourceTypes) : base(MediaSourceType.Unknown)
        {
			txtHeader.Text = StringLoader.LoadString("idsDlgMessageMixedContent");
			Title = StringLoader.LoadString("idsDlgCaptionMixedContent");

			if ((mediaSourceTypes & MediaSourceType.VideoFile) != 0)
			{
                AddTaskLocalized("idsCaptionImportVideo", "idsDescImportVideo", MediaSourceType.VideoFile, "/RecodeCore;component/Resources/Icons/icon_Audio_Video_48x48.png");
			}
			if ((mediaSourceTypes & MediaSourceType.AudioFile) != 0)
			{
                AddTaskLocalized("idsCaptionImportAudio", "idsDescImportAudio", MediaSourceType.AudioFile, "/RecodeCore;component/Resources/Icons/icon_audio.ico");
			}

			// AVCHD content is offered under the BD task, so choosing it yields BD, never AVCHD.
			if (((mediaSourceTypes & MediaSourceType.BD) != 0) || ((mediaSourceTypes & MediaSourceType.AVCHD) != 0))
			{
                AddTaskLocalized("idsCaptionImportBD", "idsDescImportBD", MediaSourceType.BD, "/RecodeCore;component/Resources/Icons/icon_bd_video.ico");
			}
			
			if ( ( mediaSourceTypes & MediaSourceType.DVD ) != 0 )
			{
                AddTaskLocalized("idsCaptionImportDVD", "idsDescImportDVD", MediaSourceType.DVD, "/RecodeCore;component/Resources/Icons/icon_dvd_video.ico");
			}
        }
    }
}
