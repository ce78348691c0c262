/*
 * Queues work on the .NET thread pool and counts outstanding items so that shutdown can wait for
 * them. WaitAllWorkItemFinishedOnClosing sets the closing flag, which refuses new items and
 * signals the manual-reset event that WaitTimeoutOrAppClosing waits on, then polls the count in
 * WaitChunkTime steps. The counter and flag are read and written under syncObject.
 */
using System;
using System.Threading;
using System.Windows.Threading;

namespace EvdaZa.Helper
{
   /// <summary>
   /// In order to have the capability of terminating program smoothly,
   /// all thread should provide a approach to let it be notified on terminating form!
   /// </summary>
   public static class SimpleTaskThreadPool
   {
      public static readonly int WaitChunkTime = 200; // ms

      public static readonly TimeSpan WaitChunkTimeSpan = new TimeSpan(0, 0, 0, 0, WaitChunkTime);

      private static bool isApplicationClosing;

      private static object syncObject = new object();

      private static EventWaitHandle waitHandler = new EventWaitHandle(false, EventResetMode.ManualReset);

      private static int threadPoolCounter;

      public static bool QueueUserWorkItem(Action callback)
      {
         return QueueUserWorkItem(state => callback(), null);
      }

      public static bool QueueUserWorkItem(WaitCallback callback, object state)
      {
         lock (syncObject)
         {
            // Once closing has started, new items are refused and false is returned without
            // queuing anything.
            if (isApplicationClosing)
               return false;

            threadPoolCounter++;

            WaitCallback myCallback = delegate(object s)
            {
               callback(s);
               // The count drops only after the callback returns, so the shutdown wait covers the
               // whole item.
               DecreaseThreadPoolCount();
            };

            return System.Threading.ThreadPool.QueueUserWorkItem(myCallback, state);
         }
      }

      private static void DecreaseThreadPoolCount()
      {
         lock (syncObject)
         {
            threadPoolCounter--;
         }
      }

      public static bool IsApplicationClosing
      {
         get
         {
            lock (syncObject)
            {
               return isApplicationClosing;
            }
         }
         private set
         {
            lock (syncObject)
            {
               isApplicationClosing = value;
               if (isApplicationClosing)
               {
                  // The event is manual-reset, so once set it releases every current and later
                  // wait.
                  waitHandler.Set();
               }
            }
         }
      }

      private static bool IsWorkItemsFinished
      {
         get
         {
            lock (syncObject)
            {
               return threadPoolCounter == 0;
            }
         }
      }

      public static void WaitAllWorkItemFinishedOnClosing(int waitMilliseconds)
      {
         IsApplicationClosing = true;

         // -1 waits without limit; any other value of 0 or less returns at once, and a positive
         // limit is rounded up to whole 200 ms chunks, so 450 waits at most 600 ms.
         if (waitMilliseconds == -1)
         {
            while (!IsWorkItemsFinished)
            {
               Thread.Sleep(WaitChunkTime);
            }
         }
         else
         {
            while (waitMilliseconds > 0 && !IsWorkItemsFinished)
            {
               Thread.Sleep(WaitChunkTime);
               waitMilliseconds -= WaitChunkTime;
            }
         }
      }

      public static bool WaitTimeoutOrAppClosing(int waitMilliseconds)
      {
         // True means the full time passed; false means closing was signalled first.
         return !waitHandler.WaitOne(waitMilliseconds);
      }

      public static bool WaitDispatchOperationOrAppClosing(DispatcherOperation operation)
      {
         if (operation == null)
            return true; // success
         DispatcherOperationStatus status = DispatcherOperationStatus.Pending;
         do
         {
            // Waits in 200 ms slices so closing is noticed between them; the result is true when
            // the operation completed or was aborted, and false when closing cut the wait short.
            status = operation.Wait(WaitChunkTimeSpan);
         } while (!IsApplicationClosing && status != DispatcherOperationStatus.Completed && status != DispatcherOperationStatus.Aborted);
         return status == DispatcherOperationStatus.Completed || status == DispatcherOperationStatus.Aborted;
      }
   }
}
