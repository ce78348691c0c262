using System.Windows.Input;
using Ellemex.License;
using Ellemex.Recode.CommonContracts;
using Ellemex.Recode.Helper;
using Ellemex.Recode.Helper.TaskGroupsForQuickAccess.TasksForConvertMediaFiles;

namespace Ellemex.Recode.ViewModels
{
    /// <summary>
    /// The list of video file conversion jobs.
    /// </summary>
    public class TranscodeVideoJobListVM : TranscodeFileJobListVM
    {
        public TranscodeVideoJobListVM()
            : base(RecodeJobType.VideoFileTranscodingJob, MediaSourceType.VideoFile, "MainViewMode.VideoTranscodingJobs")
        {
        }

        /// <summary>
        /// Opens the file dialog of the home screen's video import.
        /// </summary>
        public override ICommand AddFilesCommand
        {
            get { return new ImportLocalVideoFiles(LicenseHelper.CheckLimitation(LicenseLimitationId.MediaInputSources)).Command; }
        }
    }
}
