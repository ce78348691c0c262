// Stand-in for SolutionExplorerCLI, the C++/CLI wrapper of the native Solution Explorer that knows
// which suite applications are installed, where, and in which languages. The installation
// registry is the native component's: the stand-in finds no installed application.
// SEGenericException: a failed call into the Solution Explorer.

using System;

namespace SolutionExplorerCLI
{
    [Serializable]
    public class SEGenericException : Exception
    {
        public SEGenericException(string message) : base(message) { }
    }
}
