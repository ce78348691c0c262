using System.Collections.Generic;
using System.Linq;

namespace Ellemex.Recode.JobManager
{
    /// <summary>
    /// A job of the job stack with the jobs embedded in it, as they are saved together.
    /// </summary>
    public class RecodeJobContainer
    {
        public RecodeJobContainer(RecodeJob job, IEnumerable<RecodeJob> embeddedJobs)
        {
            Job = job;
            EmbeddedJobs = embeddedJobs == null ? new List<RecodeJob>() : embeddedJobs.ToList();
        }

        public RecodeJob Job { get; private set; }

        public IEnumerable<RecodeJob> EmbeddedJobs { get; private set; }
    }
}
