using Ellemex.Recode.CommonContracts;
using Ellemex.Recode.Resources;

namespace Ellemex.Recode.Dialogs
{
    class SelectMediaSourceDlg : CustomTaskListDlg<MediaSourceType>
    {
        public SelectMediaSourceDlg(MediaSourceType mediaSourceTypes) : base(MediaSourceType.None)
        {
			txtHeader.Text = StringLoader.LoadString("idsDlgMessageMixedContent");
			Title = StringLoader.LoadString("idsDlgCaptionMixedContent");

			if ((mediaSourceTypes & MediaSourceType.VideoFiles) != 0)
			{
                AddTaskLocalized("idsCaptionImportVideo", "idsDescImportVideo", MediaSourceType.VideoFiles, "/RecodeCore;component/Resources/Icons/icon_Audio_Video_48x48.png");
			}
			if ((mediaSourceTypes & MediaSourceType.AudioFiles) != 0)
			{
                AddTaskLocalized("idsCaptionImportAudio", "idsDescImportAudio", MediaSourceType.AudioFiles, "/RecodeCore;component/Resources/Icons/icon_audio.ico");
			}

			// AVCHD and Blu-ray share one choice, and picking it returns BluRayVideo even when
			// only AVCHD was found.
			if (((mediaSourceTypes & MediaSourceType.BluRayVideo) != 0) || ((mediaSourceTypes & MediaSourceType.AvchdVideo) != 0))
			{
                AddTaskLocalized("idsCaptionImportBD", "idsDescImportBD", MediaSourceType.BluRayVideo, "/RecodeCore;component/Resources/Icons/icon_bd_video.ico");
			}
			
			if ( ( mediaSourceTypes & MediaSourceType.DvdVideo ) != 0 )
			{
                AddTaskLocalized("idsCaptionImportDVD", "idsDescImportDVD", MediaSourceType.DvdVideo, "/RecodeCore;component/Resources/Icons/icon_dvd_video.ico");
			}
        }
    }
}
