/*
 * Queues work on the .NET thread pool while counting queued items that have not yet finished; the
 * Action overload wraps the callback and passes a null state.
 */
using System;
using System.Threading;

namespace EvdaZa.Helper
{
   public static class CustomThreadPool
   {
      static int threadPoolCounter;

      public static bool QueueUserWorkItem(Action callback)
      {
         return QueueUserWorkItem(state => callback(), null);
      }

      public static bool QueueUserWorkItem(WaitCallback callback, object state)
      {
         // Interlocked keeps the count correct when items finish on several pool threads at once.
         Interlocked.Increment(ref threadPoolCounter);
         WaitCallback myCallback = delegate(object s)
         {
            callback(s);
            Interlocked.Decrement(ref threadPoolCounter);
         };
         return System.Threading.ThreadPool.QueueUserWorkItem(myCallback, state);
      }
   }
}
