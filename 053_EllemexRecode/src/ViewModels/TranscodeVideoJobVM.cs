using Ellemex.Recode.JobManager;

namespace Ellemex.Recode.ViewModels
{
    /// <summary>
    /// A job that converts a video file.
    /// </summary>
    public class TranscodeVideoJobVM : TranscodeFileJobVM
    {
        public TranscodeVideoJobVM(RecodeJob job)
            : base(job)
        {
            JobType = RecodeJobType.VideoFileTranscodingJob;
        }
    }
}
