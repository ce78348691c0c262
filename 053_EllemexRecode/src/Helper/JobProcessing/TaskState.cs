/*
 * Task states from Idle (0) through Running and Paused to Done, Failed or Aborted.
 */
namespace Ellemex.Recode.Helper.JobProcessing
{
    public enum TaskState
    {
        Idle,
        Running,
        Paused,
        Done,
        Failed,
        Aborted
    }
}
