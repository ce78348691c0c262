// Stand-in for the suite's application library (assembly Nfx.Wpf, namespace Ellemex.Framework.Wpf),
// which the first commit lacks. Only what the parts call is here.
// HelpLauncherExceptionReason: why the help could not be launched.

namespace Ellemex.Framework.Wpf
{
    public enum HelpLauncherExceptionReason
    {
        CannotFindHelp,
        CannotLoadHelp,
    }
}
