// Stand-in for the suite's application library (assembly Nfx.Wpf, namespace Ellemex.Framework.Wpf),
// which the first commit lacks. Only what the parts call is here.
// LastWindowCloseEventArgs: the last open window of the application, just closed.

using System;
using System.Windows;

namespace Ellemex.Framework.Wpf
{
    public class LastWindowCloseEventArgs : EventArgs
    {
        public LastWindowCloseEventArgs(Window lastWindow)
        {
            LastWindow = lastWindow;
        }

        public Window LastWindow { get; private set; }
    }
}
