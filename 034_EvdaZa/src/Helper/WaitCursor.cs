/*
 * Shows a wait cursor while the current dispatcher is busy, counting nested Start calls.
 */
using System;
using System.Threading;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;

namespace EvdaZa.Helper
{
  public static class WaitCursor
  {
    private static int counter;

    private static Action cs;
    public static void Start()
    {
      if (Interlocked.Increment(ref counter) == 1)
        Mouse.OverrideCursor = Cursors.Wait;

      // Queued at Background priority, so it runs after pending higher-priority work; only the
      // callback that brings the counter to zero clears the override.
      Dispatcher.CurrentDispatcher.BeginInvoke(
        DispatcherPriority.Background, new Action(()=>{
          if (Interlocked.Decrement(ref counter) == 0)
            Mouse.OverrideCursor = null;}));
    }

  }
}
