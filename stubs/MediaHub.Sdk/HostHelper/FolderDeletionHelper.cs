// Stand-in for the suite's host SDK (MediaHub.Sdk), which the first commit lacks.
// FolderDeletionHelper (Elnolin.Helper): asks before library folders are deleted; the application
// name it shows in its questions is set once at start (SetApplicationName).

namespace Elnolin.Helper
{
    public static class FolderDeletionHelper
    {
        public static string ApplicationName { get; private set; }

        public static void SetApplicationName(string applicationName)
        {
            ApplicationName = applicationName;
        }
    }
}
