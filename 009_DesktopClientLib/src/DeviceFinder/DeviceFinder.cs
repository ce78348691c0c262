/*
 * Discovers phones over UPnP and USB and reports additions, removals and search completion to one
 * OnDeviceChangeListener. Start creates the selected sources and a 1998 ms timer, and
 * searchDevices launches a UPnP async find and a USB search that share one CompletionListener.
 * UPnP callbacks report through the FireOn methods, which only queue requests under mMutex while
 * running, and the USB manager is handed the listener directly. The timer's Worker dequeues one
 * request per tick and calls the listener outside the lock, so those notices reach it on timer
 * threads rather than on discovery threads. Searching and connecting do nothing until Start has
 * run, and Stop clears the queue and halts the timer.
 */
using System;
using System.Diagnostics;
using System.Collections.Generic;
using UPNPLib;
using System.Runtime.InteropServices;
using System.Timers;
using DesktopClientLib.bluetooth;
using InTheHand.Net;

namespace DesktopClientLib.DeviceFinder
{
    public class DeviceFinder
    {
        /// <summary>
        /// Scheme prefix that marks a device Uri as USB-attached; ConnectToDevice sends such Uris
        /// to the USB manager and returns any other Uri unchanged.
        /// </summary>
        public const String USB_PREFIX = "usb://";

        private static Guid sBtServiceGuid = new Guid(" D00C29FE-C334-4e9a-98BF-75EC82F840A8");

        /// <summary>
        /// Kinds of queued notices; Worker switches on them to choose the listener method to call.
        /// </summary>
        private enum ListeningReqType
        {
            eDeviceAdded = 0,
            eSearchCompleted,
            eDeviceRemoved
        };

        /// <summary>
        /// COM callback interface passed to CreateAsyncFind; with ComImport the method order fixes
        /// the vtable slots, so these methods must keep this order.
        /// </summary>
        [ComImport]
        [Guid("415A984A-88B3-49F3-92AF-0508BEDF0D6C")]
        [ComVisible(true)]
        [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
        internal interface IUPnPDeviceFinderCallback
        {
            [PreserveSig]
            void DeviceAdded([In] int lFindData, [In] IUPnPDevice pDevice);

            [PreserveSig]
            void DeviceRemoved([In] int lFindData, [In] String bstrUDN);

            [PreserveSig]
            void SearchComplete([In] int lFindData);
        }

        [ComVisible(true)]
        [ClassInterface(ClassInterfaceType.None)]
        internal class Callback : IUPnPDeviceFinderCallback
        {
            protected DeviceFinder deviceFinder;
            protected CompletionListener completionListener;

            public Callback(DeviceFinder finder, CompletionListener completionListener)
            {
                deviceFinder = finder;
                this.completionListener = completionListener;
            }

            public void DeviceAdded(int findData, IUPnPDevice upnpDevice)
            {
                // Devices without a UPC are skipped before logging, because the prefix test below
                // needs the UPC.
                if (upnpDevice == null || upnpDevice.UPC == null)
                {
                    return;
                }

                Console.WriteLine("UPnP Device added: {0}", upnpDevice.FriendlyName);

                // Only devices whose UPC begins with this fixed device-type prefix are reported;
                // every other root device the search finds is ignored.
                if (upnpDevice.UPC.StartsWith("ellemex-com:device:AndroidPhone:"))
                {
                    Device device = new Device();
                    device.Uri = upnpDevice.PresentationURL;
                    device.Type = DeviceType.wifi_device;
                    device.Uuid = upnpDevice.UniqueDeviceName;
                    device.FriendlyName = upnpDevice.FriendlyName;
                    device.Manufacturer = upnpDevice.ManufacturerName;
                    device.ModelName = upnpDevice.ModelName;
                    device.ModelDescription = upnpDevice.Description;
                    device.ModelNumber = upnpDevice.ModelNumber;
                    device.SerialNumber = upnpDevice.SerialNumber;
                    // IconURL takes format, width, height and bit depth; a 256x256, 32-bit PNG is
                    // asked for first, and JPEG is tried only when that gives null or an empty
                    // string.
                    device.IconUrl = upnpDevice.IconURL("image/png", 256, 256, 32);
                    if (device.IconUrl == null || device.IconUrl.Length == 0)
                    {
                        device.IconUrl = upnpDevice.IconURL("image/jpeg", 256, 256, 32);
                    }
                    deviceFinder.FireOnDeviceAdded(device);
                }
            }

            public void DeviceRemoved(int findData, String udn)
            {
                Console.WriteLine("UPnP Device removed: {0}", udn);
                // Removals skip the prefix test, so the UDN may belong to a device that was never
                // reported as added; it matches the Uuid set in DeviceAdded.
                deviceFinder.FireOnDeviceRemoved(udn);
            }

            public void SearchComplete(int findData)
            {
                Console.WriteLine("UPnP Search Completed");
                // Counts this UPnP search as one finished source; search-completed is queued only
                // after every counted source has reported.
                completionListener.OnSearchCompleted();
            }
        };

        /// <summary>
        /// Does nothing; the sources and the timer are all created by Start.
        /// </summary>
        public DeviceFinder()
        {
            
        }

        /// <summary>
        /// Guards the fields below and the request queue.
        /// </summary>
        private Object mMutex = new Object();
        private BtDeviceFinder mBTDeviceFinder;
        private IUPnPDeviceFinder mUpnpDeviceFinder;
        private int findData;
        private OnDeviceChangeListener mDeviceChangeListener;
        private UsbDevicesManager mUsbDevices;
        /// <summary>
        /// True between Start and Stop; queueing, searching and connecting all return early while
        /// it is false.
        /// </summary>
        private bool mRunning = false;

        /// <summary>
        /// lDeviceTypes is a bit mask of DeviceType values, and 0 selects every type. A second
        /// Start while running returns at once and keeps the first listener and sources.
        /// </summary>
        public void Start(int iDefaultPort, ulong lDeviceTypes, String adbPath, OnDeviceChangeListener listener)
        {
            Trace.TraceInformation("Starting DeviceFinder, default port: " + iDefaultPort);

            lock (mMutex)
            {
                if (mRunning)
                {
                    return;
                }

                mRunning = true;

                if (lDeviceTypes == 0 || (lDeviceTypes & (ulong)DeviceType.wifi_device) != 0)
                {
                    Trace.TraceInformation("Starting UPnP Service ...");

                    try
                    {
                        // If creation throws, the error is logged and mUpnpDeviceFinder is left
                        // null, so later searches leave UPnP out of the count instead of failing.
                        mUpnpDeviceFinder = new UPnPDeviceFinder();
                    }
                    catch (Exception e)
                    {
                        Trace.TraceError("Failed to start UPnP service with the exception: (forget to enble the SSDP search service?)");
                        if (e.Message != null)
                        {
                            Trace.TraceError(e.Message);
                        }
                        if (e.StackTrace != null)
                        {
                            Trace.TraceError(e.StackTrace);
                        }
                        mUpnpDeviceFinder = null;
                    }
                }
                else
                {
                    Trace.TraceInformation("Users disabled UPnP");
                }

                if (lDeviceTypes == 0 || (lDeviceTypes & (ulong)DeviceType.usb_device) != 0)
                {
                    mUsbDevices = new UsbDevicesManager();
                }

                mDeviceChangeListener = listener;

                if (mUsbDevices != null)
                {
                    // The USB manager gets the listener directly instead of going through the
                    // request queue.
                    mUsbDevices.Start(adbPath, iDefaultPort, mDeviceChangeListener);
                }

                // Elapsed runs Worker on a thread-pool thread every 1998 ms, and each tick
                // delivers at most one queued request, so three queued events take about six
                // seconds to reach the listener.
                mListeningTimer = new System.Timers.Timer(1998);
                mListeningTimer.Elapsed += new ElapsedEventHandler(Worker);
                mListeningTimer.Start();
            }
        }

        /// <summary>
        /// Sets mRunning false under the lock, then stops the USB manager and the timer after
        /// leaving it, so their shutdown doesn't hold mMutex.
        /// </summary>
        public void Stop()
        {
            Trace.TraceInformation("Stopping DeviceFinder");

            UsbDevicesManager usbDevices = null;
            System.Timers.Timer listTimer = null;

            lock (mMutex)
            {
                if (!mRunning)
                {
                    return;
                }

                mRunning = false;

                usbDevices = mUsbDevices;
                mUsbDevices = null;

                listTimer = mListeningTimer;
                // Undelivered notices are dropped here, so none of them reach the listener after a
                // later Start.
                mListenerRequests.Clear();
            }

            if (usbDevices != null)
            {
                usbDevices.Stop();
            }

            if (listTimer != null)
            {
                listTimer.Stop();
            }
        }

        /// <summary>
        /// Returns false when there is no USB manager (before Start, after Stop, or when USB was
        /// not selected); otherwise it returns the manager's result.
        /// </summary>
        public bool SetADBPath(String sAbsoluteADBPath)
        {
            UsbDevicesManager usbDevices = null;
            lock (mMutex)
            {
                usbDevices = mUsbDevices;
            }

            if (usbDevices == null)
            {
                Trace.TraceError("DeviceFinder.mUsbDevices is null");
                return false;
            }
            else
            {
                return usbDevices.SetADBPath(sAbsoluteADBPath);
            }
        }

        public void searchDevices(ulong lDeviceTypes)
        {
            Trace.TraceInformation("Searching devices");

            lock (mMutex)
            {
                if (!mRunning)
                {
                    return;
                }           
            
                // Sources are counted before any is started, so a search that finishes at once
                // can't take the counter to zero early. With lDeviceTypes 0 and both sources
                // present the count is 2, and search-completed is queued after the second
                // finishes. With no sources the count is 0, nothing starts, and no completion is
                // ever reported.
                int miStackCount = 0;
                if (lDeviceTypes == 0 || (lDeviceTypes & (ulong)DeviceType.wifi_device) != 0)
                {
                    if (mUpnpDeviceFinder != null)
                    {
                        miStackCount++;
                    }
                }
                if (lDeviceTypes == 0 || (lDeviceTypes & (ulong)DeviceType.usb_device) != 0)
                {
                    if (mUsbDevices != null)
                    {
                        miStackCount++;
                    }
                }

                
                CompletionListener completionListener = new CompletionListener(this, miStackCount);
               
                if (lDeviceTypes == 0 || (lDeviceTypes & (ulong)DeviceType.wifi_device) != 0)
                {
                    if (mUpnpDeviceFinder != null)
                    {
                        // Searches all root devices; DeviceAdded then keeps only the matching
                        // ones.
                        String deviceType = "upnp:rootdevice";
                        Callback callback = new Callback(this, completionListener);
                        // findData holds only the latest search's handle, and abort cancels with
                        // that handle.
                        findData = mUpnpDeviceFinder.CreateAsyncFind(deviceType, 0, callback);
                        mUpnpDeviceFinder.StartAsyncFind(findData);
                    }
                }
                if (lDeviceTypes == 0 || (lDeviceTypes & (ulong)DeviceType.usb_device) != 0)
                {
                    if (mUsbDevices != null)
                    {
                        mUsbDevices.Search(completionListener);
                    }
                }
            }
        }

        /// <summary>
        /// Takes the sources under the lock and cancels them outside it; errors from cancelling the
        /// UPnP find are ignored, so the USB abort still runs.
        /// </summary>
        public void abort()
        {
            IUPnPDeviceFinder upnpDeviceFinder = null;
            UsbDevicesManager usbDevices = null;
            BtDeviceFinder btDeviceFinder = null;

            lock (mMutex)
            {
                upnpDeviceFinder = mUpnpDeviceFinder;
                usbDevices = mUsbDevices;
                btDeviceFinder = mBTDeviceFinder;
            }

            try
            {
                if (upnpDeviceFinder != null)
                {
                    upnpDeviceFinder.CancelAsyncFind(findData);
                }
            }
            catch (Exception)
            {
            }
            if (btDeviceFinder != null)
            {
                btDeviceFinder.CancelAsyncFind();
            }
            if (usbDevices != null)
            {
                usbDevices.Abort();
            }
        }

        /// <summary>
        /// One queued notice: device is set for additions, deviceid for removals, and neither for
        /// search completion.
        /// </summary>
        private class ListenerRequest
        {
            public ListeningReqType type;
            public IDevice device;
            public String deviceid;

            public ListenerRequest(ListeningReqType t)
            {
                type = t;
            }
        };

        /// <summary>
        /// FIFO queue filled by the FireOn methods and drained one entry per tick by Worker;
        /// accessed only under mMutex.
        /// </summary>
        private List<ListenerRequest> mListenerRequests = new List<ListenerRequest>();

        /// <summary>
        /// Queues the addition instead of calling the listener, so the calling discovery thread
        /// doesn't run listener code; the notice is dropped when not running.
        /// </summary>
        public void FireOnDeviceAdded(IDevice device)
        {
            lock (mMutex)
            {
                if (!mRunning)
                {
                    return;
                }

                ListenerRequest i = new ListenerRequest(ListeningReqType.eDeviceAdded);
                i.device = device;
                mListenerRequests.Add(i);
            }
        }

        /// <summary>
        /// Called by CompletionListener once all counted sources have finished.
        /// </summary>
        public void FireOnSearchCompleted()
        {
            lock (mMutex)
            {
                if (!mRunning)
                {
                    return;
                }

                ListenerRequest i = new ListenerRequest(ListeningReqType.eSearchCompleted);
                mListenerRequests.Add(i);
            }
        }

        public void FireOnDeviceRemoved(String id)
        {
            lock (mMutex)
            {
                if (!mRunning)
                {
                    return;
                }

                ListenerRequest i = new ListenerRequest(ListeningReqType.eDeviceRemoved);
                i.deviceid = id;
                mListenerRequests.Add(i);
            }
        }

        private System.Timers.Timer mListeningTimer;

        /// <summary>
        /// Takes the oldest request under the lock and calls the listener after releasing it, so
        /// slow listener code, or listener code that calls back into this class, doesn't hold
        /// mMutex. A System.Timers.Timer can run ticks that overlap; each tick takes a different
        /// request, so the delivery order between them isn't fixed.
        /// </summary>
        private void Worker(Object source, System.Timers.ElapsedEventArgs e)
        {
            ListenerRequest i = null;
            OnDeviceChangeListener listener = null;
            lock (mMutex)
            {
                listener = mDeviceChangeListener;

                if (mListenerRequests.Count == 0)
                {
                    return;
                }
                if (!mRunning)
                {
                    return;
                }
                i = mListenerRequests[0];
                mListenerRequests.RemoveAt(0);
            }

            if (i != null)
            {
                switch (i.type)
                {
                    case ListeningReqType.eDeviceAdded:
                        listener.OnDeviceAdded(i.device);
                        break;

                    case ListeningReqType.eSearchCompleted:
                        listener.OnSearchCompleted();
                        break;

                    case ListeningReqType.eDeviceRemoved:
                        listener.OnDeviceRemoved(i.deviceid);
                        break;
                }
            }
        }

        /// <summary>
        /// Returns the address to connect to. USB Uris are resolved by the USB manager, and other
        /// Uris, such as a UPnP presentation URL, come back unchanged. Null means the finder isn't
        /// running, the device or its Uri is missing, or there is no USB manager.
        /// </summary>
        public String ConnectToDevice(IDevice device)
        {
            lock (mMutex)
            {
                if (!mRunning)
                {
                    return null;
                }

                if (device == null || device.Uri == null)
                {
                    Trace.TraceWarning("ConnectToDevice failed due to the wrong parameter (device)");
                    return null;
                }
                else if (device.Uri.StartsWith(USB_PREFIX))
                {
                    if (mUsbDevices != null)
                    {
                        return mUsbDevices.ConnectToDevice(device.Uri);
                    }
                    else
                    {
                        Trace.TraceWarning("ConnectToDevice {0} failed, because The usb devices finder is not started!", device.Uri);
                        return null;
                    }
                }
                else
                {
                    return device.Uri;
                }
            }
        }

        /// <summary>
        /// Has no body, so calling it has no effect.
        /// </summary>
        public void DisconnectFromDevice(IDevice device)
        {
        }
    }
}
