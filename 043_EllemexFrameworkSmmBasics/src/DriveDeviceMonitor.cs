/*
 * Keeps one background thread that creates a native drive-device monitor, subscribes this object
 * as its event queue and then blocks until disposal. The monitor delivers events through
 * PushEvent, which handles drive-device events only: it processes each one, raises
 * DriveDeviceChangedEvent with it, then releases its COM reference. Every other queue member
 * throws NotSupportedException. Dispose wakes the thread so it unsubscribes, and waits for it to
 * end.
 */
namespace Ellemex.Framework.SmmBasics
{
   using System;
   using System.Runtime.InteropServices;
   using System.Threading;
   using NMCoFoundationLib;
   using NMDataServicesLib;

   public class DriveDeviceEventArgs : EventArgs
   {
      public INMDSDriveDeviceEvent ChangeEvent{get;private set;}

      public DriveDeviceEventArgs(INMDSDriveDeviceEvent changedEvent)
      {
         this.ChangeEvent = changedEvent;
      }
   }

   public class DriveDeviceMonitor : INMCFEventQueue, IDisposable
   {
      public static DriveDeviceMonitor Instance
      {
         get
         {
            return DriveDeviceMonitor.instance;
         }
      }

      /// <summary>
      /// Built when the type is first used, so the monitoring thread starts at that point.
      /// </summary>
      private static DriveDeviceMonitor instance = new DriveDeviceMonitor();

      private Thread monitorThread;

      /// <summary>
      /// Manual reset, so once Dispose sets it the thread's wait returns and stays released.
      /// </summary>
      private EventWaitHandle monitorWaitHandle = new EventWaitHandle(false, EventResetMode.ManualReset);

      private INMDSDriveDeviceMonitor monitor;

      private DriveDeviceMonitor()
      {
         // The monitor is created and subscribed on this thread, and the thread then waits on the
         // handle so the subscription lasts until Dispose.
         this.monitorThread = new Thread(delegate()
         {
            this.monitor = new NMDSDriveDeviceMonitorClass();
            INMCFEventSubscription subscription = this.monitor.Subscribe(this, null);
            this.monitorWaitHandle.WaitOne();
            subscription.Unsubscribe();
         }
         , 65536);

         this.monitorThread.IsBackground = true;
         this.monitorThread.Name = "DriveDeviceMonitorHoldingThread";
         this.monitorThread.Start();
      }

      ~DriveDeviceMonitor()
      {
         this.Dispose(false);
      }

      public void Dispose()
      {
         this.Dispose(true);
         GC.SuppressFinalize(this);
      }

      private void Dispose(bool disposing)
      {
         // Set must come before Join, or Join would wait forever. The handle is disposed only
         // after the thread has left WaitOne.
         this.monitorWaitHandle.Set();
         this.monitorThread.Join();
         this.monitorWaitHandle.Dispose();
         if (disposing)
         {
            System.Diagnostics.Trace.WriteLine("DriveDeviceMonitor is disposed");
         }
      }

      public event EventHandler<DriveDeviceEventArgs> DriveDeviceChangedEvent;

      internal void ReportDriveDeviceChangedEvent(DriveDeviceEventArgs args)
      {
         if (this.DriveDeviceChangedEvent != null)
         {
            this.DriveDeviceChangedEvent(this, args);
         }
      }

      #region implementation of INMCFEventQueue

      public bool HasEvents()
      {
         throw new NotSupportedException();
      }

      public INMCFEvent PeekEvent()
      {
         throw new NotSupportedException();
      }

      public void PushEvent(INMCFEvent pEvent)
      {
         INMDSDriveDeviceEvent driveDeviceEvent = pEvent as INMDSDriveDeviceEvent;
         // Events of any other type are ignored.
         if (driveDeviceEvent == null)
         {
            return;
         }

         driveDeviceEvent.Process(true);

         if (this.DriveDeviceChangedEvent != null)
         {
            DriveDeviceEventArgs args = new DriveDeviceEventArgs(driveDeviceEvent);
            this.ReportDriveDeviceChangedEvent(args);
         }

         // Released after the handlers return, so handlers must not keep the event beyond their
         // call.
         if (Marshal.IsComObject(driveDeviceEvent))
         {
            Marshal.ReleaseComObject(driveDeviceEvent);
         }
      }

      public bool GetNonBlockingMode()
      {
         throw new NotSupportedException();
      }

      public void SetNonBlockingMode(bool vbNonBLockingMode)
      {
         throw new NotSupportedException();
      }

      public INMCFEvent WaitEvent(int nTimeOutMillis)
      {
         throw new NotSupportedException();
      }

      #endregion
   }
}
