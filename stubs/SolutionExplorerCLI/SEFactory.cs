// Stand-in for SolutionExplorerCLI, the C++/CLI wrapper of the native Solution Explorer that knows
// which suite applications are installed, where, and in which languages. The installation
// registry is the native component's: the stand-in finds no installed application.

namespace SolutionExplorerCLI
{
    public static class SEFactory
    {
        public static SolutionExplorer CreateSolutionExplorerInstance(int applicationId)
        {
            return new SolutionExplorer();
        }
    }
}
