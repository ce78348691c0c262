/*
 * Keeps one shared, lock-guarded list of connected device items and passes device and file
 * notifications on to subscribers. ExecuteMonitor queues a work item that subscribes to
 * DeviceWatcher, starts monitoring, then scans a fixed list of URI schemes, first applying the
 * excluded-directory settings to each scheme. Every device it finds becomes a synthetic attach
 * event. Watcher events, scan results and the public eject and virtual-device calls all go through
 * deviceWatcher_DeviceChanged, which inserts, removes or refreshes items and then raises
 * DeviceChanged. Connector accessors come from UriAccessFactory and are released with
 * FinalReleaseComObject in finally blocks. COM and IO failures are traced and swallowed, and other
 * exceptions are rethrown.
 */
namespace Ellemex.DeviceManagerLibrary
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Diagnostics;
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.InteropServices;
    using System.Threading;

    using DeviceConnectorLib;
    using NMCoFoundationLib;
    using NMDataServicesLib;
    using Ellemex.DeviceMonitorLib;
    using EvdaZa.Helper;
    using Ellemex.Framework.SmmBasics;
    using Ellemex.Framework.Toolkit;

    using EvdaZa.Extensions;

    /// <summary>
    /// device manager
    /// </summary>
    public sealed class DeviceManager : IDisposable
    {
        /// <summary>
        /// Set to true when the monitor thread starts. ShutdownConnectors clears it before acting,
        /// so connectors are shut down at most once per start, and not at all if monitoring never
        /// ran.
        /// </summary>
        static bool isDetectConnectedDevice;
        /// <summary>
        /// Every read and write of this list happens inside lock(devices). The lock is reentrant on
        /// one thread, so deviceWatcher_DeviceChanged can hold it while it calls
        /// InsertConnectedDevice or RemoveDisconnectedDevice, which lock it again.
        /// </summary>
        readonly List<DeviceItem> devices = new List<DeviceItem>();
        /// <summary>
        /// device changed event
        /// </summary>
        public event EventHandler<DeviceChangedEventArgs> DeviceChanged;
        /// <summary>
        /// file changed event
        /// </summary>
        public event EventHandler<FileChangedEventArgs> FileChanged;

        /// <summary>
        /// instance
        /// </summary>
        static readonly DeviceManager instance = new DeviceManager();

        /// <summary>
        /// Private, so the static field below holds the only instance. C# runs static field
        /// initializers before the static constructor body, so this trace mark is written before
        /// the .cctor mark.
        /// </summary>
        DeviceManager()
        {
            EvdaZa.Diagnostics.Trace.SetMark(GetType().FullName + " (.ctor)");
        }

        /// <summary>
        /// get device manager instance
        /// </summary>
        public static DeviceManager Instance
        {
            // Returns the single instance, built when the type is initialized. No locking is
            // needed for this.
            get { return instance; }
        }

        /// <summary>
        /// Registers an accessor name for each connector interface. This happens before any member
        /// of the class can be used, so every later OpenUriAs or GetAccessorForId call for these
        /// interface types finds its registration.
        /// </summary>
        static DeviceManager()
        {
            EvdaZa.Diagnostics.Trace.SetMark(typeof(DeviceManager).FullName + " (.cctor)");
            UriAccessFactory.AddAccessor(typeof(INMDevSDeviceInfo), "NMDevS.Accessor.DeviceInfo");
            UriAccessFactory.AddAccessor(typeof(INMDSDeviceControl), "NMDevS.Accessor.DeviceControl");
            UriAccessFactory.AddAccessor(typeof(INMDevSPlaceholderTranslator), "NMDevS.Accessor.PlaceholderTranslator");
            UriAccessFactory.AddAccessor(typeof(INMDevSShutdown), "NMDevS.Accessor.Shutdown");
            UriAccessFactory.AddAccessor(typeof(INMDevSLogin), "NMDevS.Accessor.Login");
            UriAccessFactory.AddAccessor(typeof(INMDevSetSyncPath), "NMDevS.Accessor.SetSyncPath");
            UriAccessFactory.AddAccessor(typeof(INMDSPCSharing), "NMDevS.Accessor.PCSharing");
            UriAccessFactory.AddAccessor(typeof(INMDevSScanConfig), "NMDevS.Accessor.ScanConfig");
            UriAccessFactory.AddAccessor(typeof(INMDevSWPDDeviceInfo), "NMDevS.Accessor.WPDDeviceInfo");
        }

        #region Properties

        /// <summary>
        /// get all the connected devices
        /// </summary>
        public IEnumerable<DeviceItem> ConnectedDevices
        {
            // Copies the list while holding the lock. Callers can then enumerate the copy without
            // locking, and later inserts or removes don't change it. The DeviceItem objects
            // themselves are still shared with the live list.
            get
            {
                IEnumerable<DeviceItem> result = null;
                lock (devices)
                {
                    result = new List<DeviceItem>(devices);
                }
                return result;
            }
        }

        /// <summary>
        /// get dcim folder name
        /// </summary>
        public static string DCIMFolderName
        {
            // Used in two places: as the scheme that UpdateDeviceInfo reacts to, and as the
            // AbsoluteUri prefix that deviceWatcher_DeviceChanged keeps out of DeviceChanged.
            get { return "dcim"; }
        }

        static string[] Schemas
        {
            get
            {
                return new string[] {
                    "as",
                    "psp",
                    "usb",
                    "wpd",
                    "dcim",
                    "nokia",
                    "scom",
                    "wifi",
                    "wia"
                };
            }
        }

        /// <summary>
        /// One excluded-directory rule for a scheme. directoryNames holds escaped relative paths,
        /// each ending in '/'. isRootFolderOnly chooses between AddBlackListForRoot and
        /// AddBlackList in ProcessScanBlackList.
        /// </summary>
        struct ExcludeScanDirectoriesInfo
        {
            public bool isRootFolderOnly;
            public IEnumerable<string> directoryNames;
        }

        /// <summary>
        /// Parses the ExcludedDirectories setting on every read into scheme key → list of rules.
        /// Entries are separated by "||", and each entry is "key|dir;dir". Any entry that does not
        /// split into exactly two parts on '|', or that yields no key or no directories, is
        /// skipped.
        /// </summary>
        static IDictionary<string, IList<ExcludeScanDirectoriesInfo>> ExcludedDirectories
        {
            get
            {
                Dictionary<string, IList<ExcludeScanDirectoriesInfo>> result = new Dictionary<string, IList<ExcludeScanDirectoriesInfo>>();
                string[] deviceList = Properties.Settings.Default.ExcludedDirectories.SplitEx("||");
                foreach (string device in deviceList)
                {
                    string[] deviceInfo = device.SplitEx('|');
                    if (deviceInfo.Count() != 2)
                    {
                        continue;
                    }

                    // The key part is split on the volume separator. The first piece becomes the
                    // dictionary key, and getting more than one piece marks the rule as root-only.
                    string[] path = deviceInfo[0].SplitEx(Path.VolumeSeparatorChar);
                    if (path.Count() <= 0)
                    {
                        continue;
                    }

                    string[] dirs = deviceInfo[1].SplitEx(';');
                    // Turns backslashes into '/', then trims and percent-escapes each path segment
                    // and appends '/' after it. For example, "My Pics\raw" becomes
                    // "My%20Pics/raw/".
                    dirs = dirs.Select(dir => dir.Replace(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar)).Select(dir =>
                                                                                                                                        {
                                                                                                                                            string encodedDir = "";
                                                                                                                                            string[] subDirs = dir.SplitEx(Path.AltDirectorySeparatorChar);
                                                                                                                                            foreach (string subDir in subDirs)
                                                                                                                                            {
                                                                                                                                                encodedDir += Uri.EscapeDataString(subDir.Trim()) + Path.AltDirectorySeparatorChar;
                                                                                                                                            }
                                                                                                                                            return encodedDir;
                                                                                                                                        }).ToArray();
                    if (dirs.Count() <= 0)
                    {
                        continue;
                    }

                    string device_letter_or_index_with_separtor = path[0];

                    // Several entries with the same key add to one list, so a scheme can carry
                    // both root-only and general rules.
                    if (!result.ContainsKey(device_letter_or_index_with_separtor))
                    {
                        result.Add(device_letter_or_index_with_separtor, new List<ExcludeScanDirectoriesInfo>());
                    }

                    // Only keys that equal a name from Schemas are looked up later in
                    // DetectConnectedDevice.
                    result[device_letter_or_index_with_separtor].Add(new ExcludeScanDirectoriesInfo() { isRootFolderOnly = path.Count() > 1, directoryNames = dirs });
                }

                return result;
            }
        }

        #endregion

        #region Public functions

        /// <summary>
        /// logon
        /// </summary>
        /// <param name="user"></param>
        /// <param name="pass"></param>
        [SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic")]
        public void LogOn(string user, string pass)
        {
            INMDevSLogin nameSpaceRoot = null;
            try
            {
                nameSpaceRoot = UriAccessFactory.OpenUriAs<INMDevSLogin>(new Uri("nc://"));
                if (nameSpaceRoot != null)
                {
                    nameSpaceRoot.Login(user, pass);
                }
            }
            catch (Exception e)
            {
                if (!e.IsComException() && !e.IsIORelatedException())
                {
                    throw;
                }
            }
            finally
            {
                if (nameSpaceRoot != null)
                {
                    // Releases the runtime wrapper completely, whether Login succeeded or threw.
                    Marshal.FinalReleaseComObject(nameSpaceRoot);
                }
            }
        }

        /// <summary>
        /// initialize PC device info for cloud sharing and WIFI account.
        /// </summary>
        /// <param name="syncPath"></param>
        /// <param name="indexPaths">Folders that need to be indexed. </param>
        [SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic")]
        public void InitPCDeviceInfo(string syncPath, IEnumerable<string> indexPaths)
        {
            INMDevSetSyncPath setSyncPathAccess = null;
            try
            {
                setSyncPathAccess = UriAccessFactory.OpenUriAs<INMDevSetSyncPath>(new Uri("nc://"));

                if (setSyncPathAccess != null)
                {
                    // The reset comes first, so the target path and indexing paths set below
                    // replace the earlier configuration instead of adding to it.
                    setSyncPathAccess.ResetSyncPath();
                    setSyncPathAccess.SetSyncTargetPath(syncPath);
                    // If indexPaths is null, only the sync target is set and the sync path is not
                    // added as an indexing path. An empty sequence still adds the sync path.
                    if (indexPaths != null)
                    {
                        foreach (string path in indexPaths)
                        {
                            setSyncPathAccess.AddIndexingPath(path);
                        }
                        //Add syncing path as indexing folder
                        setSyncPathAccess.AddIndexingPath(syncPath);
                    }
                }
            }
            catch (Exception e)
            {
                if (!e.IsComException() && !e.IsIORelatedException())
                {
                    throw;
                }
            }
            finally
            {
                if (setSyncPathAccess != null)
                {
                    Marshal.FinalReleaseComObject(setSyncPathAccess);
                }
            }
        }

        /// <summary>
        /// Enable or disable cloud PC sharing.
        /// </summary>
        /// <param name="isEnable"></param>
        [SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic")]
        public void EnablePCSharing(bool isEnable)
        {
            INMDSPCSharing pcSharingAccess = null;
            try
            {
                pcSharingAccess = UriAccessFactory.OpenUriAs<INMDSPCSharing>(new Uri("nc://"));
                if (pcSharingAccess != null)
                {
                    pcSharingAccess.EnableP2PMode(isEnable);
                }
            }
            catch (Exception e)
            {
                if (!e.IsComException() && !e.IsIORelatedException())
                {
                    throw;
                }
            }
            finally
            {
                if (pcSharingAccess != null)
                {
                    Marshal.FinalReleaseComObject(pcSharingAccess);
                }
            }
        }

        /// <summary>
        /// Logout account on cloud device
        /// </summary>
        /// <param name="user"></param>
        [SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic")]
        [SuppressMessage("Microsoft.Naming", "CA1726:UsePreferredTerms", MessageId = "LogOut")]
        public void LogOut(string user)
        {
            INMDevSLogin loginAccessor = null;
            try
            {
                // Opens the same login accessor as LogOn and calls Logout for the given user. A
                // null accessor or a COM or IO failure means nothing happens.
                loginAccessor = UriAccessFactory.OpenUriAs<INMDevSLogin>(new Uri("nc://"));
                if (loginAccessor != null)
                {
                    loginAccessor.Logout(user);
                }
            }
            catch (Exception e)
            {
                if (!e.IsComException() && !e.IsIORelatedException())
                {
                    throw;
                }
            }
            finally
            {
                if (loginAccessor != null)
                {
                    Marshal.FinalReleaseComObject(loginAccessor);
                }
            }
        }

        /// <summary>
        /// is device connected?
        /// </summary>
        /// <param name="device">device</param>
        /// <returns>whether device connected</returns>
        public static bool IsDeviceConnected(DeviceItem device)
        {
            // Static, and it does not consult the devices list. It asks the connector directly:
            // the device counts as connected only if its URI opens as a directory and a
            // device-info accessor can be obtained for the root id (null).
            INMDSDirectory nameSpaceItem = null;
            INMDevSDeviceInfo deviceInfo = null;
            bool result = false;
            if (device == null)
            {
                throw new ArgumentNullException("device");
            }

            try
            {
                nameSpaceItem = UriAccessFactory.OpenUriAs<INMDSDirectory>(device.DeviceUri);
                if (nameSpaceItem != null)
                {
                    // The display name is used only in the trace message below. A failure here
                    // still leads to the catch block and a false result.
                    string info = nameSpaceItem.GetDisplayNameForId(null, 0);
                    deviceInfo = UriAccessFactory.GetAccessorForId<INMDevSDeviceInfo>(nameSpaceItem, null);
                    if (deviceInfo != null)
                    {
                        Trace.TraceInformation(info + " Device is Connected.");
                        result = true;
                    }
                }
            }
            catch (Exception e)
            {
                // COM or IO failures mean "disconnected", and the method returns false after
                // Trace.Fail reports the exception to the trace listeners. Any other exception is
                // rethrown.
                if (e.IsComException() || e.IsIORelatedException())
                {
                    Trace.Fail(e.ToString());
                    Trace.TraceInformation("Device is Disconnected.");
                }
                else
                {
                    throw;
                }
            }
            finally
            {
                // Releases the device-info accessor before the directory it was obtained from.
                if (null != deviceInfo)
                {
                    Marshal.FinalReleaseComObject(deviceInfo);
                }
                if (null != nameSpaceItem)
                {
                    Marshal.FinalReleaseComObject(nameSpaceItem);
                }
            }

            return result;
        }

        /// <summary>
        /// eject device
        /// </summary>
        /// <param name="device">device</param>
        public void EjectDevice(DeviceItem device)
        {
            if (device == null)
            {
                throw new ArgumentNullException("device");
            }
            // Builds a synthetic FINALIZE event so that removal and the DeviceChanged notification
            // follow the same path as a real detach. The item leaves the list before Eject runs,
            // and it is not disposed here.
            DeviceChangedEventArgs e = new DeviceChangedEventArgs()
            {
                DeviceState = NMDevS_EVENT_TYPE.NMDevS_ET_FINALIZE,
                DeviceUri = device.DeviceUri
            };
            deviceWatcher_DeviceChanged(this, e);

            ///Another opportunity to remove usb device is while user eject it.
            if (device.IsUsbDevice)
            {
                device.Eject();
            }
        }

        /// <summary>
        /// Insert the iTunes virtual device.
        /// </summary>
        public void InsertAppleDevice()
        {
            // DeviceId "-1" is the marker that deviceWatcher_DeviceChanged turns into isVirtual =
            // true. The virtual item is therefore added without UpdateDeviceInfo.
            DeviceChangedEventArgs e = new DeviceChangedEventArgs()
            {
                DeviceState = NMDevS_EVENT_TYPE.NMDevS_ET_ATTACH,
                DeviceId = "-1",
                DeviceUri = DeviceItem.ITunesUri
            };
            deviceWatcher_DeviceChanged(this, e);
        }

        /// <summary>
        /// Remove the iTunes virtual device from list.
        /// </summary>
        public void RemoveAppleDevice()
        {
            // A FINALIZE event is matched only by DeviceUri. The "-1" id plays no part in removing
            // the item.
            DeviceChangedEventArgs e = new DeviceChangedEventArgs()
            {
                DeviceState = NMDevS_EVENT_TYPE.NMDevS_ET_FINALIZE,
                DeviceId = "-1",
                DeviceUri = DeviceItem.ITunesUri
            };
            deviceWatcher_DeviceChanged(this, e);
        }

        /// <summary>
        /// get connected device
        /// </summary>
        /// <param name="itemUri">item uri</param>
        /// <returns>connected device</returns>
        public DeviceItem GetConnectedDevice(Uri itemUri)
        {
            if (itemUri != null && !itemUri.IsFile)
            {
                Uri deviceUri = GetRootUri(itemUri);
                lock (devices)
                {
                    return GetDeviceByUri(deviceUri);
                }
            }
            return null;
        }

        /// <summary>
        /// Get the root uri of an item.
        /// </summary>
        /// <param name="uri"></param>
        /// <returns></returns>
        public static Uri GetRootUri(Uri uri)
        {
            if (uri != null && uri.Scheme != null && uri.Host != null)
            {
                string userinfo = uri.UserInfo;
                if (!string.IsNullOrEmpty(userinfo))
                {
                    userinfo = userinfo + "@";
                }
                return new Uri(uri.Scheme + "://" + userinfo + uri.Host + "/");
            }
            return null;
        }

        /// <summary>
        /// execute monitor work thread
        /// </summary>
        public void ExecuteMonitor()
        {
            // Returns at once. The subscription, monitor start and scan run on a pool thread, and
            // the string is passed as state to be traced there.
            SimpleTaskThreadPool.QueueUserWorkItem(ExecuteMonitorThread, "Start Execute Monitor Devices.");
        }

        #endregion

        #region Private functions

        /// <summary>
        /// Copying the delegate to a local means the null check and the call see the same handler
        /// list, even if subscribers change in between.
        /// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        void ReportFileChanged(FileChangedEventArgs e)
        {
            EventHandler<FileChangedEventArgs> handler = FileChanged;

            if (handler != null)
            {
                handler(this, e);
            }
        }

        /// <summary>
        /// Callers must already hold lock(devices). This is a linear search that returns the first
        /// item whose DeviceUri equals uri, or null.
        /// </summary>
        DeviceItem GetDeviceByUri(Uri uri)
        {
            return (from deviceItem in devices
                    where deviceItem.DeviceUri.Equals(uri)
                    select deviceItem).FirstOrDefault();
        }

        /// <summary>
        /// Callers must hold the lock too. InsertConnectedDevice uses it to avoid adding a second
        /// item for a URI already in the list.
        /// </summary>
        bool ContainsDeviceUri(Uri uri)
        {
            return (from deviceItem in devices
                    where deviceItem.DeviceUri.Equals(uri)
                    select deviceItem).Any();
        }

        /// <summary>
        /// The flag is set before anything else, so ShutdownConnectors will act even if the scan is
        /// cut short. The handlers are attached before StartMonitor, so events raised while
        /// starting are not lost. The scan is skipped if the application is already closing.
        /// </summary>
        void ExecuteMonitorThread(object obj)
        {
            if (obj != null)
            {
                var message = obj as string;
                Trace.TraceInformation(message ?? " ExecuteMonitorThread ");
            }

            isDetectConnectedDevice = true;

            DeviceWatcher.Instance.DeviceChanged += deviceWatcher_DeviceChanged;
            DeviceWatcher.Instance.FileChanged += fileWatcher_FileChanged;
            DeviceWatcher.Instance.StartMonitor();
            if (SimpleTaskThreadPool.IsApplicationClosing)
            {
                return;
            }

            DetectConnectedDevice();
        }

        /// <summary>
        /// Runs entirely under the lock. It returns true when an item is added, and also when a new
        /// item is discarded as a second view of a device reached another way; in both cases the
        /// caller raises DeviceChanged. It returns false for a duplicate URI or an external hard
        /// disk.
        /// </summary>
        bool InsertConnectedDevice(Uri deviceUri, bool isVirtual)
        {
            lock (devices)
            {
                // if does not contain device
                if (!ContainsDeviceUri(deviceUri))
                {
                    MoveitDeviceItem deviceItem = new MoveitDeviceItem(deviceUri, isVirtual);
                    if (deviceItem.IsUsbDevice)
                    {
                        // A USB item counts as a second view when the database reports a wifi type
                        // for it and it has no volumes. Such an item is disposed instead of added.
                        string wifiType = DeviceDBHelper.QueryWifiType(deviceItem);

                        if (string.IsNullOrEmpty(wifiType) || deviceItem.VolumeCount > 0)
                        {
                            //not a usb device disclosed by a wifi device.
                        }
                        else
                        {
                            deviceItem.Dispose();
                            return true;
                        }
                    }
                    else
                    {
                        // This is the mirror case: a "wifi" item (case-insensitive, current
                        // culture) that the database also lists with a USB type and that has no
                        // volumes is disposed instead of added.
                        if (string.Compare(deviceItem.MethodId, "wifi", true, System.Globalization.CultureInfo.CurrentCulture) == 0)
                        {
                            string info = DeviceDBHelper.QueryUsbType(deviceItem);
                            if (!string.IsNullOrEmpty(info) && deviceItem.VolumeCount <= 0)
                            { //this wifi device disclosed by usb device, not add. 
                                deviceItem.Dispose();
                                return true;
                            }
                        }
                    }
                    //if this device is external hard disk which has sd card. it cann't be connected.
                    if (!deviceItem.IsExternalHardDisk)
                    {
                        Trace.TraceInformation("Insert A Connected Device: " + deviceUri.AbsoluteUri);
                        // Added before UpdateDeviceInfo, which walks the same list while the lock
                        // is already held.
                        devices.Add(deviceItem);
                        // Virtual items, such as the one from InsertAppleDevice, skip the
                        // capability refresh of sibling devices.
                        if (!isVirtual)
                        {
                            UpdateDeviceInfo(deviceUri);
                        }
                        return true;
                    }
                    else
                    {
                        deviceItem.Dispose();
                        return false;
                    }
                }
                return false;
            }
        }

        /// <summary>
        /// Marks the item FINALIZE and removes it, but does not dispose it. Snapshots from
        /// ConnectedDevices can still refer to the removed item. It returns false when the URI is
        /// unknown.
        /// </summary>
        bool RemoveDisconnectedDevice(Uri deviceUri)
        {
            lock (devices)
            {
                DeviceItem deviceItem = GetDeviceByUri(deviceUri);
                if (deviceItem != null)
                {
                    Trace.TraceInformation("Remove A Disconnected Device: " + deviceUri.AbsoluteUri);
                    deviceItem.DeviceStatus = NMDevS_EVENT_TYPE.NMDevS_ET_FINALIZE;
                    devices.Remove(deviceItem);
                    return true;
                }
                return false;
            }
        }

        void UpdateDeviceInfo(Uri deviceUri)
        {
            if (deviceUri == null || !deviceUri.Scheme.Equals(DeviceManager.DCIMFolderName, StringComparison.CurrentCultureIgnoreCase))
            {
                return;
            }

            lock (devices)
            {
                foreach (DeviceItem item in devices)
                {
                    Uri itemUri = item.DeviceUri;
                    if (!itemUri.Equals(deviceUri) && itemUri.Host.Equals(deviceUri.Host, StringComparison.CurrentCultureIgnoreCase))
                    {
                        Trace.TraceInformation("Update device capabilities for " + itemUri.ToString());
                        item.UpdateDeviceCapabilities(itemUri);
                    }
                }
            }            
        }

        /// <summary>
        /// Disposes every item still in the list but leaves the list itself intact. Items removed
        /// earlier by RemoveDisconnectedDevice are not disposed here.
        /// </summary>
        void DisposeObjects()
        {
            lock (devices)
            {
                foreach (DeviceItem deviceItem in devices)
                {
                    deviceItem.Dispose();
                }
            }
        }

        static void ProcessScanBlackList(string schema, IList<ExcludeScanDirectoriesInfo> blackList)
        {
            INMDevSScanConfig scanConfigAccessor = null;
            try
            {
                Uri uri = new Uri(schema + "://");

                scanConfigAccessor = UriAccessFactory.OpenUriAs<INMDevSScanConfig>(uri);
                if (scanConfigAccessor == null)
                {
                    return;
                }

                foreach (var blackListUnit in blackList)
                {
                    if (blackListUnit.isRootFolderOnly)
                    {
                        scanConfigAccessor.AddBlackListForRoot(blackListUnit.directoryNames.ToArray());
                    }
                    else
                    {
                        scanConfigAccessor.AddBlackList(blackListUnit.directoryNames.ToArray());
                    }
                }
            }
            catch (Exception e)
            {
                // The exception is traced before the filter, so swallowed COM and IO failures
                // still leave a log entry.
                Trace.TraceInformation(e.ToString());
                if (!e.IsComException() && !e.IsIORelatedException())
                {
                    throw;
                }
            }
            finally
            {
                if (scanConfigAccessor != null)
                {
                    Marshal.FinalReleaseComObject(scanConfigAccessor);
                }
            }
        }

        void ProcessSchema(string schema)
        {
            INMDSDirectory deviceDirectory = null;
            try
            {
                Uri uri = new Uri(schema + "://");
                // open device directory
                deviceDirectory = UriAccessFactory.OpenUriAs<INMDSDirectory>(uri);
                if (deviceDirectory == null)
                {
                    return;
                }

                INMCFStringEnumerator eum = deviceDirectory.EnumChildrenIds(0);
                while (eum.MoveNext())
                {
                    Trace.TraceInformation(@"*****ProcessSchema eum.GetCurrent():{0}", eum.GetCurrent());
                    INMDSDirEntrySourceInfo entry = UriAccessFactory.GetAccessorForId<INMDSDirEntrySourceInfo>(deviceDirectory, eum.GetCurrent());
                    ReportDeviceConnectedEvent(new Uri(entry.GetUri()));
                    // The closing flag is checked after each device, so a long enumeration stops
                    // promptly during shutdown.
                    if (SimpleTaskThreadPool.IsApplicationClosing)
                    {
                        return;
                    }                    
                }
            }
            catch (Exception e)
            {
                Trace.TraceInformation(e.ToString());
                // if device not found, do nothing
                if (!e.IsComException() && !e.IsIORelatedException())
                {
                    throw;
                }
            }
            finally
            {
                // Releases the directory only when it really is a runtime-wrapped COM object.
                if (deviceDirectory != null && Marshal.IsComObject(deviceDirectory))
                {
                    Marshal.FinalReleaseComObject(deviceDirectory);
                }
            }
        }

        public static bool IsNCDevice(string device)
        {
            Uri uri = new Uri(device);
            // new Uri throws UriFormatException when the string is not an absolute URI. Otherwise
            // the result is true only for scheme "nc" together with the one host name below,
            // compared ordinal and ignoring case.
            return uri.Scheme.Equals("nc", StringComparison.OrdinalIgnoreCase) &&
                uri.Host.Equals("mynerocloudstorage", StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// shutdown wifi sync content connector and app connector
        /// </summary>
        public static void ShutdownConnectors()
        {
            // Clearing the flag before starting the threads makes a second call a no-op. The
            // method returns without waiting for either connector to finish.
            if (isDetectConnectedDevice)
            {
                isDetectConnectedDevice = false;
                ShutdownConnector("wifi://");
                ShutdownConnector("nc://");
            }
        }

        /// <summary>
        /// Shutdown a connector.
        /// </summary>
        /// <param name="schema"></param>
        static void ShutdownConnector(string schema)
        {
            //Create new thread for this operation.
            //Shutdown a connector might hang some tens of seconds.
            //We cannot let the exiting of whole app be hung at the position.
            Thread connectorThread = new Thread(() =>
            {
                // This runs on the new thread. COM and IO failures from opening or closing the
                // connector are dropped there.
                try
                {
                    INMDevSShutdown shutdown = UriAccessFactory.OpenUriAs<INMDevSShutdown>(new Uri(schema));
                    if (shutdown != null)
                    {
                        shutdown.CloseDevices();
                        Marshal.FinalReleaseComObject(shutdown);
                    }
                }
                catch (Exception e)
                {
                    if (!e.IsComException() && !e.IsIORelatedException())
                    {
                        throw;
                    }
                }
            });

            // A background thread doesn't keep the process alive, so the application can exit
            // while CloseDevices is still blocked.
            connectorThread.IsBackground = true;
            connectorThread.Start();
        }

        /// <summary>
        /// Reads the excluded-directory settings once, then handles each scheme in Schemas order:
        /// blacklist rules first, so they are in place before enumeration, then ProcessSchema.
        /// Between schemes it stops if the application is closing.
        /// </summary>
        void DetectConnectedDevice()
        {
            Trace.TraceInformation("DetectConnectedDevice come.");
            try
            {
                using (Profiler.CreateSample("DeviceManager.DetectConnectedDevice"))
                {
                    // ExcludedDirectories re-parses the setting on every access, so it is read
                    // into a local once before the loop.
                    var exDirectories = ExcludedDirectories;

                    foreach (string schema in Schemas)
                    {
                        IList<ExcludeScanDirectoriesInfo> blackListForSchema = null;
                        if (exDirectories.TryGetValue(schema, out blackListForSchema))
                        {
                            ProcessScanBlackList(schema, blackListForSchema);
                        }
                        ProcessSchema(schema);
                        if (SimpleTaskThreadPool.IsApplicationClosing)
                        {
                            return;
                        }                        
                    }
                }
            }
            catch (Exception e)
            {
                // COM and IO failures inside a scheme are already absorbed by ProcessScanBlackList
                // and ProcessSchema. This catch mainly sees failures from the profiler or the
                // settings parse, and it rethrows anything that is not COM or IO.
                Trace.Fail(e.ToString());
                // if device not found, do nothing
                if (!e.IsComException() && !e.IsIORelatedException())
                {
                    throw;
                }
            }
            finally
            {
                Trace.TraceInformation("DetectConnectedDevice exit.");
            }
        }

        /// <summary>
        /// Confirms the URI opens as a directory and takes its display name, then sends a synthetic
        /// ATTACH through deviceWatcher_DeviceChanged. This is the only place in the class that
        /// fills DeviceName.
        /// </summary>
        void ReportDeviceConnectedEvent(Uri deviceUri)
        {
            INMDSDirectory deviceDirectory = null;
            try
            {
                using (Profiler.CreateSample("DeviceManager.ReportDeviceConnectedEvent"))
                {
                    deviceDirectory = UriAccessFactory.OpenUriAs<INMDSDirectory>(deviceUri);
                    if (deviceDirectory != null)
                    {
                        DeviceChangedEventArgs args = new DeviceChangedEventArgs()
                        {
                            DeviceState = NMDevS_EVENT_TYPE.NMDevS_ET_ATTACH,
                            DeviceUri = deviceUri,
                            DeviceName = deviceDirectory.GetDisplayNameForId(null, 0)
                        };
                        deviceWatcher_DeviceChanged(this, args);
                    }
                }
            }
            catch (Exception e)
            {
                Trace.Fail(e.ToString());
                // if device not found, do nothing
                if (!e.IsComException() && !e.IsIORelatedException())
                {
                    throw;
                }
            }
            finally
            {
                if (deviceDirectory != null && Marshal.IsComObject(deviceDirectory))
                {
                    Marshal.FinalReleaseComObject(deviceDirectory);
                }
            }
        }

        void ReportDeviceChanged(DeviceChangedEventArgs e)
        {
            // Copies the delegate to a local for the same race reason as ReportFileChanged.
            EventHandler<DeviceChangedEventArgs> handler = DeviceChanged;

            if (handler != null)
            {
                handler(this, e);
            }
        }

        /// <summary>
        /// File creation raises FileChanged and records the path. Write-close records the path
        /// without raising the event. Delete, rename and any other state fall through as removals.
        /// </summary>
        void fileWatcher_FileChanged(object sender, FileChangedEventArgs e)
        {
            bool shouldAddFile = false;
            switch (e.FileState)
            {
                case NMDevS_EVENT_TYPE.NMDevS_ET_FILE_CREATE:
                    ReportFileChanged(e);
                    shouldAddFile = true;
                    break;
                case NMDevS_EVENT_TYPE.NMDevS_ET_FILE_WRITE_CLOSE:
                    shouldAddFile = true;
                    break;
                case NMDevS_EVENT_TYPE.NMDevS_ET_FILE_DELETE:
                case NMDevS_EVENT_TYPE.NMDevS_ET_FILE_RENAME:
                    shouldAddFile = false;
                    break;
            }

            if (shouldAddFile)
            {
                if (FileExists(new Uri(e.FilePath)))
                {
                    MoveitDeviceItem.UpdatePathDictionary(new Uri(e.FilePath).ToString(), true);
                }
                else
                {
                    MoveitDeviceItem.UpdatePathDictionary(new Uri(e.FilePath).OriginalString + "/", true);
                }
            }
            else //we use the unified logic to process the event file remove and file moved event.
            {
                // Removal tries the file form first and then the folder form, matching the two
                // ways a path could have been added.
                if (MoveitDeviceItem.IsPathExistInDictionary(new Uri(e.FilePath).ToString()))
                {
                    MoveitDeviceItem.UpdatePathDictionary(new Uri(e.FilePath).ToString(), false);
                }
                else if (MoveitDeviceItem.IsPathExistInDictionary(new Uri(e.FilePath).OriginalString + "/"))
                {
                    MoveitDeviceItem.UpdatePathDictionary(new Uri(e.FilePath).OriginalString + "/", false);
                }
            }
        }

        /// <summary>
        /// File URIs are checked with File.Exists on the local path. Any other URI counts as
        /// existing only when its basic-info accessor opens and bit 0 of its attributes is set:
        /// 0x21 gives true, 0x10 gives false. Null, COM and IO failures give false.
        /// </summary>
        public static bool FileExists(Uri uri)
        {
            if (uri != null)
            {
                try
                {
                    if (uri.IsFile)
                    {
                        return System.IO.File.Exists(uri.LocalPath);
                    }
                    else
                    {
                        INMDSDirEntryBasicInfo basicInfo = UriAccessFactory.OpenUriAs<INMDSDirEntryBasicInfo>(uri);
                        return basicInfo != null && !(0 == (basicInfo.GetAttributes() & 1));
                    }
                }
                catch (Exception e)
                {
                    if (e.IsComException() || e.IsIORelatedException())
                    {
                        return false;
                    }
                    throw;
                }
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// The single dispatcher for watcher events and synthetic ones. It may run on watcher and
        /// pool threads at the same time, so every list access is locked. shouldAddDevice decides
        /// whether subscribers hear about the event.
        /// </summary>
        void deviceWatcher_DeviceChanged(object sender, DeviceChangedEventArgs e)
        {
            bool shouldAddDevice = false;
            bool isVirtual;
            switch (e.DeviceState)
            {
                case NMDevS_EVENT_TYPE.NMDevS_ET_ATTACH:
                    // Only the exact id "-1" marks an item as virtual. Any other id, or none,
                    // gives a real device.
                    isVirtual = !string.IsNullOrEmpty(e.DeviceId) && e.DeviceId.Equals("-1");
                    shouldAddDevice = InsertConnectedDevice(e.DeviceUri, isVirtual);
                    break;
                case NMDevS_EVENT_TYPE.NMDevS_ET_FINALIZE:
                    shouldAddDevice = RemoveDisconnectedDevice(e.DeviceUri);
                    break;
                // A configuration update re-reads the volumes of a known item. An unknown URI is
                // inserted as a non-virtual device instead.
                case NMDevS_EVENT_TYPE.NMDevS_ET_CONFIG_UPDATE:
                    lock (devices)
                    {
                        DeviceItem deviceItem = GetDeviceByUri(e.DeviceUri);
                        if (deviceItem != null)
                        {
                            deviceItem.EvaluateVolumeInfo();
                            shouldAddDevice = true;
                        }
                        else
                        {
                            shouldAddDevice = InsertConnectedDevice(e.DeviceUri, false);
                        }
                    }
                    break;
                // A volume removal keeps the item in the list and only re-evaluates its volumes.
                // Unknown URIs are ignored and not reported.
                case NMDevS_EVENT_TYPE.NMDevS_ET_REMOVE:
                    lock (devices)
                    {
                        DeviceItem deviceItem = GetDeviceByUri(e.DeviceUri);
                        if (deviceItem != null)
                        {
                            deviceItem.EvaluateVolumeInfo();
                            shouldAddDevice = true;
                        }
                    }
                    break;
                case NMDevS_EVENT_TYPE.NMDevS_ET_READY:
                    lock (devices)
                    {
                        DeviceItem deviceItem = GetDeviceByUri(e.DeviceUri);
                        if (deviceItem != null)
                        {
                            deviceItem.EvaluateVolumeInfo();
                            // After its volumes are re-evaluated, a USB item left with no volumes
                            // that the database links to a wifi type is dropped from the list. The
                            // READY event is still reported.
                            if (deviceItem.IsUsbDevice && deviceItem.VolumeCount <= 0 && !string.IsNullOrEmpty(DeviceDBHelper.QueryWifiType(deviceItem)))
                            {
                                RemoveDisconnectedDevice(e.DeviceUri);
                            }
                            shouldAddDevice = true;
                        }
                    }
                    break;
                default:
                    // Unlisted event types are flagged and are never forwarded to subscribers.
                    Trace.Fail("Unknown device event from connector.");
                    break;
            }

            // only for device not including itune android
            if (shouldAddDevice && !e.DeviceUri.AbsoluteUri.StartsWith(DeviceManager.DCIMFolderName, StringComparison.OrdinalIgnoreCase))
            {
                ReportDeviceChanged(e);
            }
        }

        #endregion

        #region IDisposable Members

        /// <summary>
        /// Dispose the manager. 
        /// Nobody should call this method. If the 'DeviceManager' still has to be used, 
        /// the 'ExecuteMonitor' method should be called. 
        /// It is only for the last shutdown.
        /// </summary>
        public void Dispose()
        {
            // Monitoring stops first, so no new event can insert items while they are being
            // disposed. After that the database adapter singleton is disposed too.
            DeviceWatcher.Instance.StopMonitor();
            DisposeObjects();
            DeviceDBAdapter.Instance.Dispose();

            // Stops the finalizer below from reporting the instance as not disposed.
            GC.SuppressFinalize(this);
        }

        #endregion

        /// <summary>
        /// Runs only if Dispose was never called, and then reports that through
        /// ObjectNotDisposedError.
        /// </summary>
        ~DeviceManager()
        {
            this.ObjectNotDisposedError();
        }
    }
}
