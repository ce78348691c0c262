// Stand-in for the suite's host SDK (MediaHub.Sdk), which the first commit lacks.
// SolutionExplorerHelper: where the suite's shared parts are installed. The installer records the
// content folder (templates, menus) with the native Solution Explorer, which the stand-in does not
// have: the folder is unset (null, no content installed) until the host sets it.

using System.IO;
using System.Linq;

namespace Elnolin.Sdk.Helper
{
    public static class SolutionExplorerHelper
    {
        public static string EllemexContentFolder { get; set; }

        /// <summary>
        /// Whether the Dolby files component is installed: its folder ("Dolby") in the content
        /// folder holds files. Without a content folder nothing is installed.
        /// </summary>
        public static bool AreDolbyFilesInstalled()
        {
            if (EllemexContentFolder == null)
            {
                return false;
            }

            string folder = Path.Combine(EllemexContentFolder, "Dolby");
            return Directory.Exists(folder) && Directory.EnumerateFileSystemEntries(folder).Any();
        }
    }
}
