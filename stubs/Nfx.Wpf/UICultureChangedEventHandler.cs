// Stand-in for the suite's application library (assembly Nfx.Wpf, namespace Ellemex.Framework.Wpf),
// which the first commit lacks. Only what the parts call is here.
// UICultureChangedEventHandler: handler of EllemexApplication.UICultureChanged.

namespace Ellemex.Framework.Wpf
{
    public delegate void UICultureChangedEventHandler(object sender, UICultureChangedEventArgs e);
}
