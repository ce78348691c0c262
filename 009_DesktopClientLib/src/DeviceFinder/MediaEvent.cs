using System;
using System.Diagnostics;
using System.Management;

namespace DesktopClientLib.DeviceFinder
{
    /// <summary>
    /// Watches Windows device arrival and removal (WMI Win32_DeviceChangeEvent) and raises
    /// MediaWatcher with true on arrival and false on removal. Where WMI is not available the
    /// watcher stays silent and the periodic search still finds devices.
    /// </summary>
    class MediaEvent
    {
        private const int DeviceArrival = 2;
        private const int DeviceRemoval = 3;

        private ManagementEventWatcher mWatcher;

        public event MediaWatcherEventHandler MediaWatcher;

        public void Monitor()
        {
            try
            {
                mWatcher = new ManagementEventWatcher(new WqlEventQuery(
                    "SELECT * FROM Win32_DeviceChangeEvent WHERE EventType = 2 OR EventType = 3"));
                mWatcher.EventArrived += OnEventArrived;
                mWatcher.Start();
            }
            catch (Exception e)
            {
                Trace.TraceWarning("Device change monitor is not available: " + e.Message);
                mWatcher = null;
            }
        }

        public void Exit()
        {
            ManagementEventWatcher watcher = mWatcher;
            mWatcher = null;
            if (watcher != null)
            {
                try
                {
                    watcher.Stop();
                    watcher.Dispose();
                }
                catch (Exception e)
                {
                    Trace.TraceWarning(e.Message);
                }
            }
        }

        private void OnEventArrived(object sender, EventArrivedEventArgs e)
        {
            int eventType = Convert.ToInt32(e.NewEvent["EventType"]);
            MediaWatcherEventHandler handler = MediaWatcher;
            if (handler != null && (eventType == DeviceArrival || eventType == DeviceRemoval))
            {
                handler(eventType == DeviceArrival);
            }
        }
    }
}
