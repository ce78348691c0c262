using Ellemex.Recode.JobManager;

namespace Ellemex.Recode.ViewModels
{
    /// <summary>
    /// A job that converts an audio file.
    /// </summary>
    public class TranscodeAudioJobVM : TranscodeFileJobVM
    {
        public TranscodeAudioJobVM(RecodeJob job)
            : base(job)
        {
            JobType = RecodeJobType.AudioFileTranscodingJob;
        }
    }
}
