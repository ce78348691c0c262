/*
 * Choices when deleting jobs while one is running: delete all, keep the running ones, or cancel.
 */
namespace Ellemex.Recode.Dialogs
{
    public enum DeleteRunningJobSelection
    {
        DeleteAll = 0,
        DeleteAllButRunning = 1,
        Cancel = 2,
    }
}
