using System.Windows.Input;
using Ellemex.License;
using Ellemex.Recode.CommonContracts;
using Ellemex.Recode.Helper;
using Ellemex.Recode.Helper.TaskGroupsForQuickAccess.TasksForConvertMediaFiles;

namespace Ellemex.Recode.ViewModels
{
    /// <summary>
    /// The list of audio file conversion jobs.
    /// </summary>
    public class TranscodeAudioJobListVM : TranscodeFileJobListVM
    {
        public TranscodeAudioJobListVM()
            : base(RecodeJobType.AudioFileTranscodingJob, MediaSourceType.AudioFile, "MainViewMode.AudioTranscodingJobs")
        {
        }

        /// <summary>
        /// Opens the file dialog of the home screen's audio import.
        /// </summary>
        public override ICommand AddFilesCommand
        {
            get { return new ImportLocalAudioFiles(LicenseHelper.CheckLimitation(LicenseLimitationId.MediaInputSources)).Command; }
        }
    }
}
