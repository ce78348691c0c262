// Stand-in for SolutionExplorerCLI, the C++/CLI wrapper of the native Solution Explorer that knows
// which suite applications are installed, where, and in which languages. The installation
// registry is the native component's: the stand-in finds no installed application.
// SolutionExplorer: no application is installed, so every lookup by id finds nothing.

namespace SolutionExplorerCLI
{
    public class SolutionExplorer
    {
        public bool IsInstalledApp(int applicationId)
        {
            return false;
        }

        public int[] EnumerateInstalledAppIDs()
        {
            return new int[0];
        }

        /// <summary>The installation of the application, null when it is not installed.</summary>
        public ApplicationInstallationInfo this[int applicationId]
        {
            get { return null; }
        }
    }
}
