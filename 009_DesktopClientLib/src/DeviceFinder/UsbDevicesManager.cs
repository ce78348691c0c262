/*
 * Tracks Android devices attached over USB through ADB and keeps a REST connection to a service on
 * each one. Start launches the ADB tool and a 2002 ms timer. Media change events and Search calls
 * queue search requests, and each tick runs Worker: it takes the oldest request, rescans ADB
 * through SearchForUsbDevices, then polls every known device. Each device is keyed by serial
 * number in either an inactive or an active dictionary; an inactive one gets a port forward
 * through ConnectToDeviceImpl and a ServiceClient and moves to the active set once it answers, and
 * an active one that stops answering moves back. mMutex guards the request queue, the forward
 * cache in mDevicesIndexer and Worker's moves between the dictionaries, while the listener hears
 * of added, removed and SD card changes.
 */
using DesktopClientLib.ADB;
using System;
using System.Collections.Generic;

using System.Diagnostics;
using System.Timers;
using System.Net.NetworkInformation;
using System.Threading;

using T = System.Threading.Thread;
using ST = System.Threading.ApartmentState;

using DesktopClientLib.ServiceHttpClient;
using DesktopClientLib.Services;
using System.Linq;

namespace DesktopClientLib.DeviceFinder
{
    class UsbDevicesManager
    {
        /// <summary>
        /// Searches in arrival order. Worker serves only the head, one per tick, and removes it
        /// only after the search, so a request added while a search runs waits for a later tick.
        /// StartSearchImpl refuses an entry whose listener and flag match one already queued.
        /// </summary>
        private List<SearchRequest> mPendingSearchRequets = new List<SearchRequest>();
        private OnDeviceChangeListener mDeviceChangeListener;
        /// <summary>
        /// True between a successful Start and Stop; Worker and SearchForUsbDevices check it to cut
        /// a pass short after Stop.
        /// </summary>
        private bool mIsRunning = false;
        private ADBTool mAdbTool;
        private MediaEvent mMonitorEvent;
        private System.Timers.Timer mWorkerTimer;
        /// <summary>
        /// Set by Worker to the current Environment.TickCount whenever the two differ by more than
        /// 60 000 ms.
        /// </summary>
        private int mLastHeatBeatingTime = 0;
        /// <summary>
        /// True while a Worker pass runs. System.Timers.Timer raises Elapsed on pool threads, so
        /// without this flag a slow pass could be joined by the next tick.
        /// </summary>
        private bool bWorking;

        // just mutex
        private Object mMutex = new Object();
        /// <summary>
        /// A queued search: the listener to call back (null for media events) and the adding flag
        /// that is handed on to ADBTool.GetADBDevices.
        /// </summary>
        private class SearchRequest
        {
            public CompletionListener listener;
            public bool bAdding;
            public SearchRequest(CompletionListener listener, bool bAdding)
            {
                this.listener = listener;
                this.bAdding = bAdding;
            }
            /// <summary>
            /// An overload, not an override of object.Equals, so list methods such as Contains
            /// don't use it; IsRequestPending calls it directly. True when the listeners match by
            /// == and the two flags are equal.
            /// </summary>
            public bool Equals(CompletionListener completionListener, bool bAdding)
            {
                if (completionListener == this.listener)
                {
                    if ((bAdding && this.bAdding) || (!bAdding && !this.bAdding))
                    {
                        return true;
                    }
                }

                return false;
            }
        }

        /// <summary>
        /// Port of the device-side web server, written into each device URI and replaced by Start's
        /// iDefaultWebPort.
        /// </summary>
        private int mDefaultRestPort = 8080;



        Dictionary<String, String> mDevicesIndexer = new Dictionary<string, string>();
        /// <summary>
        /// Per-device record held in one of the two dictionaries. A null serviceClient means no
        /// working REST connection; uuid is the id the device service reported on first connect,
        /// used to recognise the same device later.
        /// </summary>
        class UsbDevice
        {
            public Device device;

            public ServiceClient serviceClient;

            public String uuid;

            /// <summary>
            /// Local TCP port ADB forwards to the device; used to see whether a stale forward is
            /// still busy and to detect two devices sharing one port.
            /// </summary>
            public int localForwardingPort;

            /// <summary>
            /// Last SD card state reported by keepAliveEx, compared on each poll to raise
            /// OnDeviceSDCardChanged.
            /// </summary>
            public bool bSdCardMountedOnPC;
        }

        /// <summary>
        /// Devices whose REST service answers, keyed by serial number. A key must sit in only one
        /// of the two dictionaries: SearchForUsbDevices merges them with Add, which throws on a
        /// duplicate key.
        /// </summary>
        private Dictionary<String, UsbDevice> globalActiveDevices = new Dictionary<String, UsbDevice>();
        /// <summary>
        /// Devices ADB reports whose service has not answered yet or stopped answering; Worker
        /// retries each of them every tick.
        /// </summary>
        private Dictionary<String, UsbDevice> globalInactiveDevices = new Dictionary<String, UsbDevice>();

        public UsbDevicesManager()
        {
            try
            {
                mAdbTool = new ADBTool();
            }
            catch (Exception e)
            {
                // The failure is only traced; mAdbTool stays null, which SetADBPath reports by
                // returning false.
                System.Diagnostics.Trace.TraceInformation("Exception when creating ADBTool: " + e.Message + "\n" + e.StackTrace);
            }

        }

        /// <summary>
        /// Wires the media watcher and the polling timer, then starts ADB; a call while already
        /// running returns at once. If ADB never starts it tears down the timer, watcher and
        /// listener and throws ApplicationException, leaving the manager stopped.
        /// </summary>
        public void Start(String sAdbPath, int iDefaultWebPort, OnDeviceChangeListener listener)
        {
            lock (mMutex)
            {
                if (mIsRunning)
                {
                    return;
                }
                mIsRunning = true;

                // Add listener to the event
                mMonitorEvent = new MediaEvent();
                mMonitorEvent.MediaWatcher += new MediaWatcherEventHandler(this.MonitorEventHandler);

                mDefaultRestPort = iDefaultWebPort;

                // Elapsed handlers block on mMutex until Start returns, so no pass runs before ADB
                // is up.
                mWorkerTimer = new System.Timers.Timer(2002);

                // Add listener to the timer
                mWorkerTimer.Elapsed += new ElapsedEventHandler(Worker);
                mWorkerTimer.Start();

                mMonitorEvent.Monitor();

                mDeviceChangeListener = listener;

                int retVal = 0;
                // Up to five attempts, each after a one-second pause and with a port from
                // ADBUtils.AllocateFreeport over 9033 to 9333; a return of 0 counts as failure.
                // The loop holds mMutex throughout, so other callers can wait about five seconds.
                for (int tmp = 5; retVal == 0 && tmp > 0; --tmp)
                {
                    Thread.Sleep(1000);

                    retVal = mAdbTool.Start(sAdbPath,
                            ADBUtils.AllocateFreeport(9033, 9333));
                }

                if (retVal == 0)
                {
                    mIsRunning = false;
                    mWorkerTimer.Stop();
                    mWorkerTimer = null;
                    mMonitorEvent.Exit();
                    mMonitorEvent = null;
                    mDeviceChangeListener = null;
                    throw new ApplicationException(
                            "cannot start the adb tool");
                }
            }
        }

        /// <summary>
        /// Flips mIsRunning and takes the collaborators under the lock, then shuts them down
        /// outside it, so ADB and watcher shutdown don't run while mMutex is held. mAdbTool itself
        /// is kept for a later Start.
        /// </summary>
        public void Stop()
        {
            MediaEvent monitorEvent = null;
            System.Timers.Timer workerTimer = null;
            ADBTool adbTool = null;

            lock (mMutex)
            {
                if (!mIsRunning)
                {
                    return;
                }
                mIsRunning = false;

                monitorEvent = mMonitorEvent;
                mMonitorEvent = null;

                workerTimer = mWorkerTimer;
                mWorkerTimer = null;

                mDeviceChangeListener = null;

                adbTool = mAdbTool;
            }

            if (adbTool != null)
            {
                adbTool.Stop();
            }

            // Drops queued searches so none of their listeners is called.
            this.Abort();

            if (monitorEvent != null)
            {
                monitorEvent.Exit();
            }

            // A Worker pass already in flight sees mIsRunning false at its next locked check and
            // leaves its loop.
            if (workerTimer != null)
            {
                workerTimer.Stop();
            }

        }

        /// <summary>
        /// Empties the queue; a Worker pass whose request vanishes meanwhile finishes the search
        /// but skips the listener call.
        /// </summary>
        public void Abort()
        {
            lock (mMutex)
            {
                this.mPendingSearchRequets.Clear();
            }
        }


        /// <summary>
        /// Returns true only when a tool exists and accepts the path. Then every cached forward is
        /// forgotten, so the next connection forwards again through the new adb.
        /// </summary>
        public bool SetADBPath(String sAbsoluteADBPath)
        {
            lock (mMutex)
            {
                if (mAdbTool == null)
                {
                    Trace.TraceWarning("ADB Tool is null => return false");
                    return false;
                }

                if (mAdbTool.SetADBPath(sAbsoluteADBPath))
                {
                    Trace.TraceInformation("UsbDeviceManager.SetADBPath: The adb path will be changed, we clear all the current devices");

                    //We need to clear the previous path
                    this.mDevicesIndexer.Clear();
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Serves at most one search request, then polls every known device. The rescan runs before
        /// the snapshots, so devices it finds are first tried in the same tick.
        /// </summary>
        [STAThread]
        protected void Worker(Object source, ElapsedEventArgs e)
        {
            // A pool thread whose apartment state is Unknown is set to STA before any device work.
            var appState = T.CurrentThread.GetApartmentState();
            if (appState == ST.Unknown)
            {
                T.CurrentThread.SetApartmentState(ST.STA);
            }

            SearchRequest request = null;

            lock (mMutex)
            {
                // Returning here leaves bWorking alone, so only the pass that set it clears it at
                // the end.
                if (bWorking || !mIsRunning)
                {
                    return;
                }

                // Peeks without removing, so a StartSearchImpl call for the same listener and flag
                // during the search is dropped as a duplicate.
                if (mPendingSearchRequets.Count > 0)
                {
                    request = mPendingSearchRequets.ElementAt(0);
                }

                bWorking = true;

                int now = System.Environment.TickCount;
                if (System.Math.Abs(now - mLastHeatBeatingTime) > 60000)
                {
                    mLastHeatBeatingTime = now;
                }
            }

            // After the search the request counts as served only if it is still at the head. If
            // Abort emptied or refilled the queue, bCompleted ends up true and no callback is
            // made.
            if (request != null)
            {
                SearchForUsbDevices(request.bAdding, globalActiveDevices, globalInactiveDevices);
                bool bCompleted = false;
                lock (mMutex)
                {
                    if (mPendingSearchRequets.Count > 0)
                    {
                        SearchRequest localRequest = mPendingSearchRequets.ElementAt(0);
                        if (localRequest == request)
                        {
                            bCompleted = false;
                            mPendingSearchRequets.RemoveAt(0);
                        }
                        else
                        {
                            bCompleted = true;
                        }
                    }
                    else
                    {
                        bCompleted = true;
                    }
                }

                // The callback runs without holding mMutex.
                if (!bCompleted)
                {
                    if (request.listener != null)
                    {
                        request.listener.OnSearchCompleted();
                    }
                }
            }


            // Snapshots let the loops move entries between the global dictionaries without
            // breaking their enumeration.
            Dictionary<String, UsbDevice> workingActiveDevices = new Dictionary<string, UsbDevice>(globalActiveDevices);
            Dictionary<String, UsbDevice> workingInactiveDevices = new Dictionary<string, UsbDevice>(globalInactiveDevices);

            foreach (KeyValuePair<string, UsbDevicesManager.UsbDevice> entry in workingActiveDevices)
            {
                UsbDevice usbDevice = entry.Value;
                int port;
                // Restores the forward if its indexer entry was dropped; a failure is traced and
                // the device is still polled.
                lock (mMutex)
                {
                    try
                    {
                        String url = ConnectToDeviceImpl(usbDevice.device.Uri, out port);
                    }
                    catch (Exception ex)
                    {
                        System.Diagnostics.Trace.TraceError("ConnectToDeviceImpl failed: " + ex.Message);
                    }
                }

                if (usbDevice.serviceClient != null)
                {
                    DateTime currentDateTime = DateTime.Now;
                    // DateTime ticks are 100 ns, so 50 * 1000 * 1000 ticks is 5 seconds: a client
                    // whose last activity for its base URL is that recent is skipped this tick.
                    if ((currentDateTime.Ticks - ServiceClient.GetLastActiveTime(usbDevice.serviceClient.GetBaseUrl())) <= 50 * 1000 * 1000)
                    {
                        continue;
                    }
                }

                bool bSdCardMounted = false;
                String uuid = null;

                // With no client, uuid stays null and the device drops to inactive below.
                if (usbDevice.serviceClient != null)
                {
                    try
                    {
                        DeviceStatus status = DiverseService.keepAliveEx(usbDevice.serviceClient, null);
                        if (status != null)
                        {

                            uuid = status.uuid;
                            // Flags a change only when the mounted state flips, in either
                            // direction.
                            if ((usbDevice.bSdCardMountedOnPC && (status.sdCardMounted == false)) || (usbDevice.bSdCardMountedOnPC == false && status.sdCardMounted))
                            {
                                usbDevice.bSdCardMountedOnPC = status.sdCardMounted;
                                bSdCardMounted = true;
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        System.Diagnostics.Trace.TraceError("DiverseService.keepAliveEx failed: " + ex.Message);
                        uuid = null;
                    }

                    // Plain keepAlive returns only the uuid, so no SD change is reported from it.
                    if (uuid == null)
                    {
                        try
                        {
                            uuid = DiverseService.keepAlive(usbDevice.serviceClient, null);
                            bSdCardMounted = false;
                        }
                        catch (Exception ex)
                        {
                            System.Diagnostics.Trace.TraceError("DiverseService.keepAlive failed: " + ex.Message);
                            uuid = null;
                        }
                    }
                }


                lock (mMutex)
                {
                    if (!mIsRunning)
                    {
                        break;
                    }

                    // ContainsKey keeps the move from failing when the key is already gone.
                    if (uuid == null)
                    {
                        if (globalActiveDevices.ContainsKey(entry.Key))
                        {
                            globalActiveDevices.Remove(entry.Key);
                            globalInactiveDevices.Add(entry.Key, entry.Value);
                        }
                    }
                }

                if (bSdCardMounted)
                {
                    if (mDeviceChangeListener != null)
                    {
                        mDeviceChangeListener.OnDeviceSDCardChanged(entry.Key, usbDevice.bSdCardMountedOnPC);
                    }
                }


                // Fires when an active device fails to answer; the indexer entry stays so a later
                // pass can reuse the forward.
                if (uuid == null && mDeviceChangeListener != null)
                {
                    // We don't remove the indexer from the devices indexer
                    mDeviceChangeListener.OnDeviceRemoved(entry.Key);
                }

            }//foreach

            // An inactive device without a client is connected from scratch; one with a client is
            // pinged again.
            foreach (KeyValuePair<String, UsbDevice> entry in workingInactiveDevices)
            {
                bool bNewlyActive = false;
                bool bSdCardMountedStatusChanged = false;

                UsbDevice usbDevice = entry.Value;

                if (usbDevice.serviceClient == null)
                {
                    RootDeviceInfo rootDeviceInfo = null;
                    PSPlatformInfo platformInfo = null;
                    ServiceClient serviceClient = null;
                    int rport = 0;

                    // Forwards or reuses the port, builds a client on the localhost URL, then
                    // reads root device info and, only if that worked, platform info; both are
                    // needed before the device can go active.
                    try
                    {
                        String url;
                        lock (mMutex)
                        {
                            url = ConnectToDeviceImpl(usbDevice.device.Uri, out rport);
                        }

                        serviceClient = new ServiceClient(new Uri(url));

                        System.Diagnostics.Trace.TraceInformation("Get root device Info with {0}", url);
                        rootDeviceInfo = DiverseService.getRootDeviceInfo(serviceClient, null);
                        if (rootDeviceInfo != null)
                        {
                            platformInfo = PlatformService.getPlatformInfo(serviceClient, null);
                        }


                        //This will prevent exit from the thread because web-server has no response for the rest of the
                        //reset and exceptions.
                        if (mIsRunning == false)
                        {
                            Trace.TraceInformation("exited");
                            break;
                        }

                    }
                    catch (Exception ex)
                    {
                        System.Diagnostics.Trace.TraceError("call client");
                        System.Diagnostics.Trace.TraceError(ex.ToString());

                        // Each nested inner exception is logged as well.
                        Exception innerException = ex.InnerException;
                        while (innerException != null)
                        {
                            System.Diagnostics.Trace.TraceError(innerException.ToString());
                            innerException = innerException.InnerException;
                        }
                    }

                    // On failure the cached forward is dropped only when no TCP connection uses
                    // the local port, so the next tick forwards anew; otherwise the old forward is
                    // reused.
                    if (rootDeviceInfo == null || platformInfo == null)
                    {
                        // Verify whether the local port is used
                        if (!IsPortUsed(usbDevice.localForwardingPort))
                        {
                            lock (mMutex)
                            {
                                mDevicesIndexer.Remove(usbDevice.device.Uri);
                            }
                        }
                    }
                    else
                    {

                        // This first keepAliveEx seeds bSdCardMountedOnPC and reports the state
                        // once, changed or not.
                        try
                        {
                            // Make the call on self device to identify whether the device has sdCard available
                            DeviceStatus status = DiverseService.keepAliveEx(serviceClient, null);
                            if (status != null)
                            {
                                usbDevice.bSdCardMountedOnPC = status.sdCardMounted;
                                bSdCardMountedStatusChanged = true;
                            }
                        }
                        catch (Exception ex)
                        {
                            System.Diagnostics.Trace.TraceError("DiverseService.keepAliveEx failed: " + ex.Message);
                        }


                        // Fields are filled before the device is published under the lock below;
                        // rport is the reused port when the forward came from the cache.
                        usbDevice.serviceClient = serviceClient;
                        usbDevice.localForwardingPort = rport;
                        usbDevice.uuid = rootDeviceInfo.uuid;
                        usbDevice.device.FriendlyName = rootDeviceInfo.friendlyName;
                        usbDevice.device.Manufacturer = rootDeviceInfo.manufacturer;
                        usbDevice.device.ModelName = rootDeviceInfo.modelName;
                        usbDevice.device.ModelDescription = rootDeviceInfo.modelDescription;
                        usbDevice.device.ModelNumber = rootDeviceInfo.modelNumber;
                        usbDevice.device.SerialNumber = rootDeviceInfo.serialNumber;
                        usbDevice.device.IconUrl = rootDeviceInfo.iconUrl;
                        usbDevice.device.Producet = rootDeviceInfo.product;
                        usbDevice.device.Brand = rootDeviceInfo.brand;
                        usbDevice.device.OSVersion = platformInfo.androidosBuildVERSIONRELEASE;

                        lock (mMutex)
                        {
                            if (!mIsRunning)
                            {
                                break;
                            }

                            // Keyed by device.Uuid, which SearchForUsbDevices set to the serial
                            // number that is also entry.Key, so the key survives the move.
                            if (globalInactiveDevices.ContainsKey(entry.Key))
                            {
                                globalActiveDevices.Add((String)usbDevice.device.Uuid, usbDevice);
                                globalInactiveDevices.Remove(entry.Key);
                                bNewlyActive = true;
                            }

                            // For disconnected device, it may happen that the forwarding-port has been utilized by another device
                            foreach (var ent in globalInactiveDevices)
                            {
                                // The other device loses its client, so its next poll reconnects
                                // instead of reaching this device through the shared forward.
                                if ((!ent.Key.Equals(usbDevice.device.Uuid)) && (ent.Value.serviceClient != null))
                                {
                                    if (ent.Value.localForwardingPort == rport)
                                    {
                                        ent.Value.serviceClient = null;
                                    }
                                }
                            }

                            foreach (var ent in globalActiveDevices)
                            {
                                if ((!ent.Key.Equals(usbDevice.device.Uuid)) && (ent.Value.serviceClient != null))
                                {
                                    if (ent.Value.localForwardingPort == rport)
                                    {
                                        ent.Value.serviceClient = null;
                                    }
                                }
                            }
                        }
                    }

                }
                else
                {
                    // A device with a client goes active again only if it answers with the uuid it
                    // had at first connect.
                    String uuid = null;
                    try
                    {
                        DeviceStatus status = DiverseService.keepAliveEx(usbDevice.serviceClient, null);
                        if (status != null)
                        {
                            uuid = status.uuid;
                            usbDevice.bSdCardMountedOnPC = status.sdCardMounted;
                            bSdCardMountedStatusChanged = true;
                        }
                    }
                    catch
                    {
                        uuid = null;
                    }

                    // The fallback gives no SD state, so the SD change flag is cleared.
                    if (uuid == null)
                    {
                        try
                        {
                            uuid = DiverseService.keepAlive(usbDevice.serviceClient, null);
                            bSdCardMountedStatusChanged = false;
                        }
                        catch (Exception ex)
                        {
                            System.Diagnostics.Trace.TraceError("DiverseService.keepAlive failed: " + ex.Message);
                            uuid = null;
                        }

                    }

                    if (uuid == null)
                    {
                        // Only if the forwarding port is available, we re-use the key (device uri) for next connection.
                        if (!IsPortUsed(usbDevice.localForwardingPort))
                        {
                            // A null client sends the device back through the full connect path on
                            // the next tick.
                            usbDevice.serviceClient = null;
                            lock (mMutex)
                            {
                                mDevicesIndexer.Remove(usbDevice.device.Uri);
                            }
                        }
                    }

                    lock (mMutex)
                    {
                        if (!mIsRunning)
                        {
                            break;
                        }

                        // A different uuid means another device answers on this forward, so the
                        // entry stays inactive.
                        if ((uuid != null) && uuid.Equals(usbDevice.uuid))
                        {
                            if (globalInactiveDevices.ContainsKey(entry.Key))
                            {
                                globalInactiveDevices.Remove(entry.Key);
                                globalActiveDevices.Add((String)entry.Key, entry.Value);
                                bNewlyActive = true;
                            }
                        }
                    }

                } // if (usbDevice.serviceClient == null)

                // Notifications run outside mMutex, the SD change before OnDeviceAdded.
                if (bSdCardMountedStatusChanged)
                {

                    if (mDeviceChangeListener != null)
                    {
                        mDeviceChangeListener.OnDeviceSDCardChanged(entry.Key, entry.Value.bSdCardMountedOnPC);
                    }
                }

                if (bNewlyActive)
                {

                    if (mDeviceChangeListener != null)
                    {
                        mDeviceChangeListener.OnDeviceAdded(entry.Value.device);
                    }
                }
                // End deal with the inactive list
            }

            // Reached after every loop exit, including the breaks taken after Stop.
            lock (mMutex)
            {
                bWorking = false;
            }

        }

        /// <summary>
        /// Queues a non-adding search; the listener is called after the Worker pass that serves it.
        /// A duplicate of a queued request is dropped, and Abort or Stop can discard it without a
        /// callback.
        /// </summary>
        public void Search(CompletionListener completionListener)
        {
            StartSearchImpl(completionListener, false);
        }

        /// <summary>
        /// Linear scan; callers must hold mMutex.
        /// </summary>
        private bool IsRequestPending(CompletionListener completionListener, bool bAdding)
        {
            foreach (SearchRequest request in mPendingSearchRequets)
            {
                if (request.Equals(completionListener, bAdding))
                {
                    return true;
                }
            }

            return false;
        }

        private void StartSearchImpl(CompletionListener completionListener, bool bAdding)
        {
            lock (mMutex)
            {
                if (IsRequestPending(completionListener, bAdding))
                {
                    return;
                }
                
				mPendingSearchRequets.Add(new SearchRequest(completionListener, bAdding));
            }
        }

        /// <summary>
        /// Reconciles the dictionaries with the serial numbers ADB reports. New serials enter the
        /// inactive set, while known serials ADB no longer lists are removed from both sets and
        /// from the indexer and reported removed. An ADBException from the query leaves everything
        /// unchanged.
        /// </summary>
        private void SearchForUsbDevices(bool bAdding, Dictionary<String, UsbDevice> activeDevices, Dictionary<String, UsbDevice> inactiveDevices)
        {
            Trace.TraceInformation("SearchForUsbDevices");

            IEnumerable<ADBDevice> adbDevices = null;
            try
            {
                adbDevices = mAdbTool.GetADBDevices(bAdding);
            }
            catch (ADBException)
            {
                return;
            }

            // Starts as every known serial; each one ADB reports is struck off, so whatever
            // remains has disappeared.
            Dictionary<String, UsbDevice> allDevicesMapUri = new Dictionary<string, UsbDevice>(activeDevices);
            foreach (var pair in inactiveDevices)
            {
                allDevicesMapUri.Add(pair.Key, pair.Value);
            }

            foreach (ADBDevice adbd in adbDevices)
            {
                if (mIsRunning == false)
                {
                    break;
                }
                allDevicesMapUri.Remove(adbd.GetSerialNumber());

                // A serial ADB lists twice is skipped the second time, since the first pass
                // already added it.
                if (activeDevices.ContainsKey(adbd.GetSerialNumber()) || inactiveDevices.ContainsKey(adbd.GetSerialNumber()))
                {
                    continue;
                }

                UsbDevice usbDevice = new UsbDevice();
                usbDevice.device = new Device();

                // mDefaultRestPort is the port of the web-server.
                usbDevice.device.Uri = "usb://" + adbd.GetSerialNumber()
                                + ":" + mDefaultRestPort;
                usbDevice.uuid = null;
                usbDevice.device.Uuid = adbd.GetSerialNumber();
                usbDevice.device.Type = DeviceType.usb_device;

                inactiveDevices.Add((String)usbDevice.device.Uuid, usbDevice);
            }

            // Skipped after Stop, because a loop cut short by the break leaves unvisited devices
            // in the leftover set.
            if (mIsRunning)
            {
                // The rest: the url -> uuid is obsolete
                foreach (var pair in allDevicesMapUri)
                {
                    activeDevices.Remove(pair.Key);
                    inactiveDevices.Remove(pair.Key);

                    lock (mMutex)
                    {
                        mDevicesIndexer.Remove(pair.Value.device.Uri);
                    }
                }
            }

            if (mIsRunning && mDeviceChangeListener != null)
            {
                foreach (var pair in allDevicesMapUri)
                {
                    mDeviceChangeListener.OnDeviceRemoved(pair.Key);
                }
            }
        }

        /// <summary>
        /// True when any active TCP connection has this local port; only connections are listed,
        /// not listening sockets.
        /// </summary>
        private static bool IsPortUsed(int port)
        {
            IPGlobalProperties properties = IPGlobalProperties.GetIPGlobalProperties();
            TcpConnectionInformation[] connections = properties.GetActiveTcpConnections();
            foreach (TcpConnectionInformation tci in connections)
            {
                if (tci.LocalEndPoint.Port == port)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// MediaWatcher handler; queues a search with no listener, deduplicated against other
        /// listener-less requests with the same flag.
        /// </summary>
        public void MonitorEventHandler(bool bAdding)
        {
            StartSearchImpl(null, bAdding);
        }

        private String PrepareAdbForward(String endpointAddr, out int port)
        {
            int beginIndex = "usb://".Length;
            int index = endpointAddr.LastIndexOf(":");
            String serialNoStr = endpointAddr.Substring(beginIndex,
                    endpointAddr.LastIndexOf(":") - beginIndex);

            ADBDevice device = null;
            try
            {
                device = mAdbTool.GetDevice(serialNoStr);
            }
            catch (InvalidSerialNumber e)
            {
                throw new ADBException(e.Message);
            }
            catch (ADBException ex)
            {
                throw ex;
            }

            int retVal = -1;
            int rport = -1;
            try
            {
                rport = Convert.ToInt32(endpointAddr.Substring(index + 1));
            }
            catch (FormatException ex)
            {
                throw new ADBException(ex.Message);
            }
            catch (OverflowException ex)
            {
                throw new ADBException(ex.Message);
            }
            

            try
            {
                retVal = device.ForwardPort(rport, "tcp");
            }
            catch (CannotBindSocket e)
            {
                throw new ADBException(e.Message);
            }
            catch (UnknownDeviceError e)
            {
                throw new ADBException(e.Message);
            }

            // A result of zero or below means no local port was bound.
            if (retVal <= 0)
            {
                String msg = String.Format(
                    "Failed to forward to the remote port {0} on {1}",
                    rport, serialNoStr);
                Trace.TraceError(msg);

                throw new ADBException(msg);
            }
            port = retVal;

            return String.Format("http://localhost:{0}/", retVal);
        }

        public String ConnectToDevice(String deviceUrl)
        {
            int port;
            String url;

            lock (mMutex)
            {
                url = ConnectToDeviceImpl(deviceUrl, out port);
            }

            return url;
        }

        private String ConnectToDeviceImpl(String deviceUrl, out int rPort)
        {
            System.Diagnostics.Trace.TraceInformation("Connecting to url: " + deviceUrl);

            int port = 0;
            if (deviceUrl.StartsWith("usb://"))
            {

                String url = null;

                // Not forward again if the device has been connected to this adb.
                if (!mDevicesIndexer.TryGetValue(deviceUrl, out url))
                {
                    url = PrepareAdbForward(deviceUrl, out port);

                    mDevicesIndexer.Add(deviceUrl, url);
                }
                else
                {
                    Uri uri = new Uri(url);
                    port = uri.Port;
                }

                rPort = port;
                return url;
            }


            rPort = port;
            return null;
        }
    }
}
