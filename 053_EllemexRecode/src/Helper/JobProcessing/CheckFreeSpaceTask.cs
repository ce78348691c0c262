using System;
using System.IO;
using Ellemex.Recode.CommonContracts;
using Ellemex.Recode.Resources;
using Ellemex.Recode.ViewModels;

namespace Ellemex.Recode.Helper.JobProcessing
{
    /// <summary>
    /// Fails the job before encoding when the drive of the path has less free space than the job's
    /// estimated output needs.
    /// </summary>
    internal class CheckFreeSpaceTask : RecodeTask
    {
        private readonly JobVMBase _jobViewModel;
        private readonly string _path;

        public CheckFreeSpaceTask(JobVMBase jobViewModel, string path, double progressRange)
        {
            _jobViewModel = jobViewModel;
            _path = path;
            ProgressRange = 0;
        }

        public override void Start()
        {
            TaskState = TaskState.Running;
            long needed = 0;
            var mediaJob = _jobViewModel as MediaContentJobVM;
            var source = mediaJob != null ? mediaJob.MediaSource as ICompressableItem : null;
            if (source != null)
            {
                needed = source.CompressedSize;
            }
            try
            {
                var root = Path.GetPathRoot(Path.GetFullPath(_path));
                var free = new DriveInfo(root).AvailableFreeSpace;
                if (needed > free)
                {
                    ErrorMessage = StringLoader.LoadString("idsNMT_Error_NotEnoughSpace");
                    TaskState = TaskState.Failed;
                    return;
                }
            }
            catch (ArgumentException)
            {
                // no drive to ask: the encoder reports a lack of space itself
            }
            catch (IOException)
            {
            }
            TaskProgress = 1;
            TaskState = TaskState.Done;
        }

        public override void Stop()
        {
        }
    }
}
