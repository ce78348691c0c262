/*
 * Job list states: uninitialized, importing a new job, loading an existing one, initialized.
 */
namespace Ellemex.Recode.ViewModels
{
    public enum JobListState
    {
        Uninitialized,
        ImportingNewJob,
        LoadingExistingJob,
        Initialized
    }
}
