namespace Ellemex.Recode.JobManager
{
    /// <summary>
    /// What the computer does when the job stack has finished.
    /// </summary>
    public enum RecodeShutDown
    {
        Nothing = 0,
        Shutdown = 1,
        Hibernate = 2
    }
}
