// Stand-in for the suite's host SDK (MediaHub.Sdk), which the first commit lacks.
// SolutionExplorerHelper: where the suite's shared parts are installed. The installer records the
// content folder (templates, menus) with the native Solution Explorer, which the stand-in does not
// have: the folder is unset (null, no content installed) until the host sets it.

using System.IO;

namespace Elnolin.Sdk.Helper
{
    public static class SolutionExplorerHelper
    {
        public static string EllemexContentFolder { get; set; }

        /// <summary>
        /// Whether the Dolby files component is installed. Only the native Solution Explorer knows
        /// where it goes; without it the folder cannot be located, which is reported the way a
        /// missing folder is (DirectoryNotFoundException).
        /// </summary>
        public static bool AreDolbyFilesInstalled()
        {
            throw new DirectoryNotFoundException("The Solution Explorer that locates the Dolby files folder is not available.");
        }
    }
}
