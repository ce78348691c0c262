/*
 * Lists each scanned disc folder of one media type so the user can pick a single disc. The chosen
 * PathEntry is the result, and null means cancelled.
 */
using Ellemex.Recode.Helper;
namespace Ellemex.Recode.Dialogs
{
    class SelectOpticalDiscSourceDlg : CustomTaskListDlg<PathEntry>
    {
		public SelectOpticalDiscSourceDlg(ImportPathScanner pathScanner, CommonContracts.MediaSourceType sourceType)
            : base(null)
        {
			txtHeader.Text = Recode.Resources.StringLoader.LoadString("idsDlgMessageMultipleDiscs");
			Title = Recode.Resources.StringLoader.LoadString("idsDlgCaptionMultipleDiscs");

			foreach (var path in pathScanner)
			{
				if (path.Type == sourceType)
				{
                    // For X:\Rips\Disc1 the caption is Disc1 and the description X:\Rips; any type
                    // other than DVD gets the BD icon.
                    AddTask(System.IO.Path.GetFileName(path.Path), System.IO.Path.GetDirectoryName(path.Path), path, path.Type == CommonContracts.MediaSourceType.DVD ? "/RecodeCore;component/Resources/Icons/icon_dvd_video.ico" : "/RecodeCore;component/Resources/Icons/icon_bd_video.ico");
				}
			}
        }
    }
}
