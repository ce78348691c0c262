using System.Collections.Generic;
using Ellemex.Recode.CommonContracts;
using Ellemex.Recode.Helper;
using Ellemex.Recode.Helper.JobProcessing;
using Ellemex.Recode.JobManager;
using Ellemex.Recode.MediaInfo;

namespace Ellemex.Recode.ViewModels
{
    /// <summary>
    /// A job that converts one video or audio file to the profile of a device. The file is
    /// imported (analysed) first, then transcoded.
    /// </summary>
    public abstract class TranscodeFileJobVM : MediaContentJobVM
    {
        protected TranscodeFileJobVM(RecodeJob job)
            : base(job)
        {
        }

        /// <summary>
        /// Called when the file has been imported: the source becomes the job's media source. A new
        /// job takes the file's media id, title and target; a restored job gets its saved
        /// selection back.
        /// </summary>
        public void OnImportDone(IMediaSource mediaSource, string mediaId)
        {
            MediaSource = mediaSource;
            MediaInfo = new MediaInfoFile(mediaSource);

            if (string.IsNullOrEmpty(Job.UniqueMediaID))
            {
                Job.UniqueMediaID = mediaId;
                Title = Name;
                // Re-running the setter computes the target path from the new name.
                CurrentTargetPath = CurrentTargetPath;
            }
            else
            {
                LoadMediaSourceSelectionFromJob();
            }

            IsMediaImported = true;
            UpdateState();
        }

        /// <summary>
        /// Shows the file in the transcoding overlay of its job list, for a preview or for editing
        /// (crop and trim).
        /// </summary>
        protected override void PreviewOrEditVideo(bool edit)
        {
            JobListVMBase listViewModel = JobType == RecodeJobType.AudioFileTranscodingJob
                ? (JobListVMBase)Locator.Instance.TranscodeAudioJobListVM
                : Locator.Instance.TranscodeVideoJobListVM;
            Locator.Instance.VideoPlaybackVM.IsEditMode = edit;
            listViewModel.OverlayType = "MainViewMode.TranscodingOverlay";
            listViewModel.OverlayIsActive = true;
        }

        /// <summary>
        /// Import the file when it is not imported yet, then log and transcode it.
        /// </summary>
        public override IEnumerable<RecodeTask> GenerateTasksList()
        {
            double remainingProgress = 1;
            if (MediaSource == null)
            {
                IsMediaImported = false;
                var importTask = new FileImportTask(0.01, this);
                yield return importTask;
                remainingProgress -= importTask.ProgressRange;
            }

            yield return new JobLoggingTask(this);
            yield return new FileTranscodingTask(remainingProgress, this);
        }
    }
}
