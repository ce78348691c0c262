// Stand-in for SolutionExplorerCLI, the C++/CLI wrapper of the native Solution Explorer that knows
// which suite applications are installed, where, and in which languages. The installation
// registry is the native component's: the stand-in knows only the running program, installed
// where its program file is, in its own version and languages; no other application is installed.

namespace SolutionExplorerCLI
{
    public static class SEFactory
    {
        public static SolutionExplorer CreateSolutionExplorerInstance(int applicationId)
        {
            return new SolutionExplorer(applicationId);
        }
    }
}
