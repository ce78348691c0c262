// Stand-in for the suite's application library (assembly Nfx.Wpf, namespace Ellemex.Framework.Wpf),
// which the first commit lacks. Only what the parts call is here.
// UICultureChangedEventArgs: data of EllemexApplication.UICultureChanged.

using System;

namespace Ellemex.Framework.Wpf
{
    public class UICultureChangedEventArgs : EventArgs
    {
    }
}
