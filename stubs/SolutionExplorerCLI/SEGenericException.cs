// Stand-in for SolutionExplorerCLI, the C++/CLI wrapper of the native Solution Explorer that knows
// which suite applications are installed, where, and in which languages. The installation
// registry is the native component's: the stand-in knows only the running program, installed
// where its program file is, in its own version and languages; no other application is installed.
// SEGenericException: a failed call into the Solution Explorer.

using System;

namespace SolutionExplorerCLI
{
    [Serializable]
    public class SEGenericException : Exception
    {
    }
}
