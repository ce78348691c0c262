// Stand-in for the suite's application library (assembly Nfx.Wpf, namespace Ellemex.Framework.Wpf),
// which the first commit lacks. Only what the parts call is here.
// FirstWindowShowEventArgs: the first window the application shows.

using System;
using System.Windows;

namespace Ellemex.Framework.Wpf
{
    public class FirstWindowShowEventArgs : EventArgs
    {
        public FirstWindowShowEventArgs(Window firstWindow)
        {
            FirstWindow = firstWindow;
        }

        public Window FirstWindow { get; private set; }
    }
}
