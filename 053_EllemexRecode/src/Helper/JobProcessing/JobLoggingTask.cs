using Ellemex.Recode.Helper.Logs;
using Ellemex.Recode.ViewModels;

namespace Ellemex.Recode.Helper.JobProcessing
{
    /// <summary>
    /// Writes the settings the job runs with to Recode's session log before it is encoded, when
    /// job logging is switched on.
    /// </summary>
    internal class JobLoggingTask : RecodeTask
    {
        private readonly JobVMBase _jobViewModel;

        public JobLoggingTask(JobVMBase jobViewModel)
        {
            _jobViewModel = jobViewModel;
            ProgressRange = 0;
        }

        public override void Start()
        {
            if (App.Current != null && App.Current.JobLoggingIsEnabled)
            {
                Locator.Instance.SimpleLogger.WriteLine("  Job settings: " + EncodingJobsLog.GetJobInfo(_jobViewModel.Job));
                Locator.Instance.SimpleLogger.Flush();
            }
            TaskProgress = 1;
            TaskState = TaskState.Done;
        }

        public override void Stop()
        {
        }
    }
}
