/*
 * Imports one local media file for a transcoding job. After a license check it runs the import on
 * the calling thread or on a new worker thread, reports progress in fixed steps and hands the
 * resulting media source to the job view model. Stop and Abort only set a flag guarded by a lock,
 * and the import reads that flag at two checkpoints, so cancellation takes effect between steps.
 * The outcome is always reported through TaskState: Done on success or when an abort is seen
 * (Aborted if Stop set it), and Failed on a license refusal, a missing media source or any
 * exception.
 */
using System;
using System.Linq;
using System.Threading;
using System.Windows;
using NMTTranscoderLib;
using Ellemex.Recode.Helper;
using Ellemex.Recode.Encoding;
using Ellemex.Recode.Utilities;
using Ellemex.Recode.Properties;
using Ellemex.Recode.Resources;
using Ellemex.Recode.ViewModels;
using Ellemex.Recode.Encoding.PTT;
using Ellemex.Recode.Encoding.PTT.Helpers;

namespace Ellemex.Recode.Helper.JobProcessing
{
    internal class FileImportTask : RecodeTask
    {
        public TranscodeFileJobVM JobViewModel { get; private set; }

        public string TaskID { get { return _uniqueTaskID.ToString(); } }

        public FileImportTask(double progressRange, TranscodeFileJobVM jobViewModel)
        {
            JobViewModel = jobViewModel;
            _sourcePath = jobViewModel.Job.MediaSourcePath;
            ProgressRange = progressRange;
            Description = StringLoader.LoadString("idsImportingTask");
            _uniqueTaskID = Guid.NewGuid();
        }

        public override void Start()
        {
            StartCore(false);
        }

        public void StartBlocking()
        {
            StartCore(true);
        }

        /// <summary>
        /// The license limitation is consumed before any thread is created; when it is refused the
        /// task goes straight to Failed and ImportCore never runs. With blocking set, StartCore
        /// returns only after ImportCore has given TaskState its final value.
        /// </summary>
        private void StartCore(bool blocking)
        {
            if (LicenseHelper.ConsumeLicenseLimitation(
                    License.LicenseLimitationId.IMPORT_LOCAL_VIDEOFILES)
                == false)
            {
                Ellemex.Framework.Toolkit.Logger.Debug(
                    "Importing local video files is NOT allowed --> Cancel DVD Import");
                TaskState = TaskState.Failed;
                return;
            }

            if (blocking)
            {
                ImportCore();
            }
            else
            {
                var workerThread = new Thread(() =>
                {
                    ImportCore();
                });
                workerThread.Start();
            }
        }

        /// <summary>
        /// Requests an abort and sets the state; a running import keeps going until its next abort check.
        /// </summary>
        public override void Stop()
        {
            Abort();
            TaskState = TaskState.Aborted;
        }

        /// <summary>
        /// Only sets the flag under the lock and leaves TaskState untouched, so an import that then
        /// sees the flag at a checkpoint ends as Done.
        /// </summary>
        public void Abort()
        {
            lock (_abortRequestedSyncObject)
            {
                _abortRequested = true;
            }
        }

        public override void Pause()
        {
        }

        public override void Resume()
        {
        }

        private void ImportCore()
        {
            try
            {
                TaskState = TaskState.Running;

                // A zero-length file throws here and ends in the catch below as Failed; a missing
                // file throws from FileInfo.Length and ends the same way.
                var fileSizeInByte = new System.IO.FileInfo(_sourcePath).Length;

                if (fileSizeInByte <= 0)
                {
                    throw new Exception();
                }

                FileAnalysis fileAnalysis = null;
                // Analysis is started only for video file transcoding jobs; for every other job
                // type null is passed on to PttFileMediaSource.Create.
                if (JobViewModel.JobType == RecodeJobType.VideoFileTranscodingJob)
                {
                    fileAnalysis = new FileAnalysis(_sourcePath);
                    fileAnalysis.Start();
                }

                _uniqueFileID = MakeUniqueFileId(_sourcePath);

                INMTranscoderManager transcoderManager = new NMTranscoderManagerClass();
                INMTranscoder transcoder = transcoderManager.CreateTranscoder("NMT.TranscoderId.File..{3E857FFE-9C32-4BC5-A1A7-016B2C4926EB}");

                lock (_abortRequestedSyncObject)
                {
                    /// When a relase was waiting for the FileImportTask the whole import task
                    /// is getting aborted and removed to be not shown to the user.
                    if (_abortRequested)
                    {
                        // An aborted import ends as Done with full progress rather than Failed,
                        // unless Stop already set it to Aborted.
                        TaskProgress = 1;
                        if (TaskState != TaskState.Aborted)
                        {
                            TaskState = TaskState.Done;
                        }
                        return;
                    }
                }

                // Progress is a fixed fraction of this task's range: 0.1 before the source is
                // added, 0.5 after, 0.75 once a media source exists and 1 once the job view model
                // has it.
                TaskProgress = 0.1;

                TranscodeHelper.AddSourceFile(transcoder, _sourcePath);
                TaskProgress = 0.5;

                // Second checkpoint: an abort requested while AddSourceFile was running is only
                // noticed here.
                lock (_abortRequestedSyncObject)
                {
                    /// When a relase was waiting for the FileImportTask the whole import task
                    /// is getting aborted and removed to be not shown to the user.
                    if (_abortRequested)
                    {
                        TaskProgress = 1;
                        if (TaskState != TaskState.Aborted)
                        {
                            TaskState = TaskState.Done;
                        }
                        return;
                    }
                }

                var mediaSource =
                    PttFileMediaSource.Create(transcoder, _sourcePath, fileAnalysis);

                if (mediaSource != null)
                {
                    TaskProgress = 0.75;

                    // A media source the license does not allow fails the task before the job view
                    // model ever receives it.
                    if (!mediaSource.IsAllowedByLicense())
                    {
                        TaskState = TaskState.Failed;
                        return;
                    }

                    JobViewModel.OnImportDone(mediaSource, _uniqueFileID);

                    TaskProgress = 1;
                    TaskState = TaskState.Done;
                }
                else
                {
                    TaskState = TaskState.Failed;
                }
            }
            /// Here all exceptions are being caught and the task state is being set accordingly.
            catch (System.Exception)
            {
                // Catches also ThreadAbortException, when task is aborted
                TaskState = TaskState.Failed;
            }
        }

        /// <summary>
        /// Builds an id from the file content rather than its path: the file length in hexadecimal,
        /// followed by Hash.MD5 of up to SampleSize bytes from the middle of the file. For example,
        /// a 10000-byte file gives startPos (10000 - 4096) / 2 = 2952 and a 4096-byte sample, while
        /// a 1000-byte file gives a negative start clamped to 0 and a 1000-byte sample. A
        /// zero-length file reads no sample and returns the empty string.
        /// </summary>
        private static string MakeUniqueFileId(string filePath)
        {
            string uniqueFileId = string.Empty;
            try
            {
                using (System.IO.FileStream reader = new System.IO.FileStream(filePath, System.IO.FileMode.Open, System.IO.FileAccess.Read))
                {
                    long startPos = Math.Max(0, (reader.Length - SampleSize) / 2);
                    reader.Seek(startPos, System.IO.SeekOrigin.Begin);
                    int sampleSize = (int)Math.Min(reader.Length - startPos, SampleSize);
                    if (sampleSize > 0)
                    {
                        byte[] sample = new byte[sampleSize];
                        reader.Read(sample, 0, sampleSize);
                        uniqueFileId = reader.Length.ToString("X") + Hash.MD5(sample);
                    }
                }
            }
            catch (Exception ex)
            {
                return ex.Message;
            }
            return uniqueFileId;
        }

        const int SampleSize = 1 << 12;

        private string _sourcePath;
        private string _uniqueFileID;

        private Guid _uniqueTaskID;
        /// <summary>
        /// Written by Stop and Abort from any thread and read by ImportCore, always under
        /// _abortRequestedSyncObject.
        /// </summary>
        private bool _abortRequested;
        private readonly object _abortRequestedSyncObject = new object();

        public override bool CanPause { get { return false; } }
    }
}
