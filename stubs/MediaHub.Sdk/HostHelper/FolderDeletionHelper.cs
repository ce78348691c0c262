// Stand-in for the suite's host SDK (MediaHub.Sdk), which the first commit lacks.
// FolderDeletionHelper (Elnolin.Helper): asks before library folders are deleted (no caller has it
// ask); SetApplicationName names the application at start.

namespace Elnolin.Helper
{
    public static class FolderDeletionHelper
    {
        public static void SetApplicationName(string applicationName)
        {
        }
    }
}
