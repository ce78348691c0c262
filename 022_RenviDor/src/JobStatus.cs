/*
 * Job outcome states; the zero default is eJobNoStatus.
 */
namespace RenviDor
{
    public enum JobStatus
    {
        eJobNoStatus,
        eJobStarted,
        eJobCompleted,
        eJobFailed,
        eJobMissed,
        eJobRetry
    }
}
