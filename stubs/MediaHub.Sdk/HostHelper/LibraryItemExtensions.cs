// Stand-in for the suite's host SDK (MediaHub.Sdk), which the first commit lacks.
// LibraryItemExtensions (Elnolin.Helper): FilePath is the local path of a library item's file.

using Elnolin.Sdk.ViewModels;

namespace Elnolin.Helper
{
    public static class LibraryItemExtensions
    {
        public static string FilePath(this LibraryItemViewModel item)
        {
            return item.Uri.LocalPath;
        }
    }
}
