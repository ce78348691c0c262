/*
 * Event data that carries the job now running; the job can be set only by the constructor.
 */
using System;
using Ellemex.Recode.ViewModels;

namespace Ellemex.Recode.Helper.JobProcessing
{
    public class RunningJobHasChangedArgs : EventArgs
    {
        public RunningJobHasChangedArgs(JobVMBase job)
        {
            RunningJob = job;
        }

        public JobVMBase RunningJob { get; private set; }
    }
}
