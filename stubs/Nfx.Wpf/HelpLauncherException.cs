// Stand-in for the suite's application library (assembly Nfx.Wpf, namespace Ellemex.Framework.Wpf),
// which the first commit lacks. Only what the parts call is here.
// HelpLauncherException: the application help could not be launched, for Reason.

using System;
using Ellemex.Framework.Toolkit;

namespace Ellemex.Framework.Wpf
{
    [Serializable]
    public class HelpLauncherException : FrameworkException
    {
        public HelpLauncherException(string message, HelpLauncherExceptionReason reason, Exception inner = null)
            : base(message, inner)
        {
            Reason = reason;
        }

        public HelpLauncherExceptionReason Reason { get; private set; }
    }
}
