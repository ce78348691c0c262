// Stand-in for the suite's application library (assembly Nfx.Wpf, namespace Ellemex.Framework.Wpf),
// which the first commit lacks. Only what the parts call is here.
// ThrowAway: starts an operation on a background thread and does not wait for it; its exceptions
// are logged and dropped.

using System;
using System.Threading;
using Ellemex.Framework.Toolkit;

namespace Ellemex.Framework.Wpf
{
    public static class ThrowAway
    {
        public static void Invoke(Action operation)
        {
            Thread worker = new Thread(() =>
            {
                try
                {
                    operation();
                }
                catch (Exception e)
                {
                    Logger.Error("Background operation failed", e);
                }
            });
            worker.IsBackground = true;
            worker.SetApartmentState(ApartmentState.STA);
            worker.Start();
        }
    }
}
