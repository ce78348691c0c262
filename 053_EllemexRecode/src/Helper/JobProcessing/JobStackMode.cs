/*
 * States of the job stack: idle, running or terminating; Idle is 0.
 */
namespace Ellemex.Recode.Helper.JobProcessing
{
    public enum JobStackMode
    {
        Idle,
        Running,
        Terminating
    }
}
