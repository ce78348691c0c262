using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using DeviceConnectorLib;
using Ellemex.Framework.SmmBasics;
using Ellemex.Framework.SmmContracts.MediaLibrary;
using Ellemex.Framework.Toolkit;
using NMCoFoundationLib;
using NMDataServicesLib;

namespace Ellemex.DeviceManagerLibrary
{
    /// <summary>
    /// A connected device as the connectors show it under its URI ("usb://serial/"): the
    /// connector it came through (MethodId, the URI scheme), its volumes, and what was learnt
    /// about it (transcoding profiles and storage folders per media kind). A device that no
    /// connector opens has no name from the connector and no volumes.
    /// </summary>
    public class DeviceItem : IDisposable, System.ComponentModel.INotifyPropertyChanged
    {
        /// <summary>
        /// Raised with "Volumes" when EvaluateVolumeInfo has read the volumes again.
        /// </summary>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        readonly bool isVirtual;
        readonly List<VolumeInfo> volumes = new List<VolumeInfo>();
        readonly Dictionary<MediaKind, TranscoderInfo> profiles = new Dictionary<MediaKind, TranscoderInfo>();
        string name;
        VolumeInfo currentVolumeInfo;

        /// <summary>
        /// The URI of the virtual iTunes device (see DeviceManager.InsertAppleDevice).
        /// </summary>
        public static Uri ITunesUri
        {
            get { return new Uri("itunes://itunes/"); }
        }

        protected DeviceItem(Uri deviceUri, bool isVirtual)
        {
            if (deviceUri == null)
            {
                throw new ArgumentNullException("deviceUri");
            }

            DeviceUri = deviceUri;
            this.isVirtual = isVirtual;
            // A virtual device has no connector behind it, so there is nothing to read.
            if (!isVirtual)
            {
                EvaluateVolumeInfo();
            }
        }

        #region Properties

        public Uri DeviceUri { get; private set; }

        /// <summary>
        /// The device's identity in its URI (the serial number the connector puts there); "-1"
        /// for the virtual iTunes device.
        /// </summary>
        public string DeviceId
        {
            get { return isVirtual ? "-1" : Uri.UnescapeDataString(DeviceUri.Host); }
        }

        /// <summary>
        /// The connector the device came through: the URI scheme ("usb", "wifi", "as", ...).
        /// </summary>
        public string MethodId
        {
            get { return DeviceUri.Scheme; }
        }

        /// <summary>
        /// The device type stored for a user-defined (unknown) device; empty when none is stored.
        /// </summary>
        public string TypeId
        {
            get { return UnknownDeviceHelper.GetNodeValue(DeviceId, UnknownDeviceElementNodeName.TypeId) ?? string.Empty; }
        }

        /// <summary>
        /// The name the connector gives the device, else the one the user gave it, else its id.
        /// </summary>
        public string Name
        {
            get
            {
                if (!string.IsNullOrEmpty(name))
                {
                    return name;
                }
                string userName = UnknownDeviceHelper.GetNodeValue(DeviceId, UnknownDeviceElementNodeName.Name);
                return string.IsNullOrEmpty(userName) ? DeviceId : userName;
            }
        }

        public NMDevS_EVENT_TYPE DeviceStatus { get; set; }

        public DeviceType DeviceType
        {
            get
            {
                switch (MethodId.ToLowerInvariant())
                {
                    case "itunes": return DeviceType.ITunes;
                    case "psp": return DeviceType.PSP;
                    case "nokia": return DeviceType.Nokia;
                    case "scom": return DeviceType.SEPhone;
                    case "as": return DeviceType.Pda;
                    case "wpd": return DeviceType.PortableMediaPlayer;
                    case "usb": return DeviceType.MassStorage;
                    case "dcim":
                    case "wia": return DeviceType.DigitalCamera;
                    case "wifi": return DeviceType.WifiDevice;
                    case "nc": return DeviceType.CloudStorage;
                    case "upnp": return DeviceType.UPnP;
                    default: return DeviceType.Unknown;
                }
            }
        }

        public IEnumerable<VolumeInfo> Volumes
        {
            get
            {
                lock (volumes)
                {
                    return volumes.ToList();
                }
            }
        }

        public int VolumeCount
        {
            get
            {
                lock (volumes)
                {
                    return volumes.Count;
                }
            }
        }

        /// <summary>
        /// The volume chosen for transfers; the first volume until another is set.
        /// </summary>
        public VolumeInfo CurrentVolumeInfo
        {
            get { return currentVolumeInfo ?? Volumes.FirstOrDefault(); }
            set { currentVolumeInfo = value; }
        }

        public bool IsUsbDevice
        {
            get { return string.Equals(MethodId, "usb", StringComparison.OrdinalIgnoreCase); }
        }

        /// <summary>
        /// Devices reached over the network (wifi, cloud) are slow to scan.
        /// </summary>
        public bool IsSlowDevice
        {
            get { return string.Equals(MethodId, "wifi", StringComparison.OrdinalIgnoreCase) || string.Equals(MethodId, "nc", StringComparison.OrdinalIgnoreCase); }
        }

        /// <summary>
        /// A USB device whose volume is a fixed disk of this machine (an external hard disk); a
        /// volume that is a folder below a disk's root is no disk.
        /// </summary>
        public bool IsExternalHardDisk
        {
            get { return IsUsbDevice && Volumes.Any(volume => (!volume.Uri.IsFile || volume.Uri.LocalPath == Path.GetPathRoot(volume.Uri.LocalPath)) && volume.IsOnExternalHardDisk); }
        }

        /// <summary>
        /// Whether the user defined a profile for this (unknown) device.
        /// </summary>
        public bool IsUserDefinedDevice
        {
            get { return UnknownDeviceHelper.UserDefinedProfileExists(DeviceId); }
        }

        public bool CanWrite
        {
            get { return Volumes.Any(volume => volume.IsWritable); }
        }

        public bool IsSyncSupported
        {
            get { return CanWrite; }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Reads the device's name and volumes from its connector again. COM and IO failures (no
        /// connector, device gone) leave the device without volumes.
        /// </summary>
        public void EvaluateVolumeInfo()
        {
            var found = new List<VolumeInfo>();
            INMDSDirectory directory = null;
            try
            {
                directory = UriAccessFactory.OpenUriAs<INMDSDirectory>(DeviceUri);
                if (directory != null)
                {
                    name = directory.GetDisplayNameForId(null, 0);
                    INMCFStringEnumerator ids = directory.EnumChildrenIds(0);
                    while (ids.MoveNext())
                    {
                        string id = ids.GetCurrent();
                        INMDSDirEntrySourceInfo entry = UriAccessFactory.GetAccessorForId<INMDSDirEntrySourceInfo>(directory, id);
                        if (entry != null)
                        {
                            found.Add(new VolumeInfo { Uri = new Uri(entry.GetUri()), VolumeName = directory.GetDisplayNameForId(id, 0), IsWritable = true });
                            Release(entry);
                        }
                    }
                    Release(ids);
                }
            }
            catch (Exception e)
            {
                if (!e.IsComException() && !e.IsIORelatedException())
                {
                    throw;
                }
                Trace.TraceInformation("EvaluateVolumeInfo " + DeviceUri + ": " + e.Message);
            }
            finally
            {
                Release(directory);
            }

            lock (volumes)
            {
                volumes.Clear();
                volumes.AddRange(found);
            }

            var handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new System.ComponentModel.PropertyChangedEventArgs("Volumes"));
            }
        }

        public void UpdateDeviceCapabilities(Uri deviceUri)
        {
            EvaluateVolumeInfo();
        }

        /// <summary>
        /// The profile saved for the kind; an empty one (no transcoder profile) when none is saved.
        /// </summary>
        public TranscoderInfo GetProfile(MediaKind mediaKind)
        {
            TranscoderInfo profile;
            lock (profiles)
            {
                return profiles.TryGetValue(mediaKind, out profile) ? profile : new TranscoderInfo();
            }
        }

        public void SaveProfile(MediaKind mediaKind, TranscoderInfo profile)
        {
            lock (profiles)
            {
                profiles[mediaKind] = profile;
            }
        }

        /// <summary>
        /// The storage folder saved for the kind on that volume; null when none is saved.
        /// </summary>
        public Uri GetStoragePath(MediaKind mediaKind, Uri volumeUri)
        {
            VolumeInfo volume = Volumes.FirstOrDefault(item => item.Equals(volumeUri));
            return volume == null ? null : volume.TryGetStoragePath(mediaKind);
        }

        public void SaveStoragePath(MediaKind mediaKind, Uri volumeUri, Uri path)
        {
            VolumeInfo volume = Volumes.FirstOrDefault(item => item.Equals(volumeUri));
            if (volume != null)
            {
                volume.SaveStoragePath(mediaKind, path);
            }
        }

        /// <summary>
        /// The folder the user gave an unknown device for a placeholder ("%VIDEO%", "%AUDIO%",
        /// "%PICTRUE%"), relative to the volume: score 2; none: score 0.
        /// </summary>
        public TranslationAndScore GetTranslatorPath(string holderType, Uri volumeUri)
        {
            UnknownDeviceElementNodeName node;
            switch (holderType)
            {
                case "%AUDIO%": node = UnknownDeviceElementNodeName.AudioPath; break;
                case "%PICTRUE%": node = UnknownDeviceElementNodeName.PhotoPath; break;
                default: node = UnknownDeviceElementNodeName.VideoPath; break;
            }
            string path = UnknownDeviceHelper.GetNodeValue(DeviceId, node);
            return string.IsNullOrEmpty(path)
                ? new TranslationAndScore { Translation = string.Empty, Score = 0 }
                : new TranslationAndScore { Translation = path, Score = 2 };
        }

        public bool FolderExists(Uri folderUri)
        {
            if (folderUri.IsFile)
            {
                return Directory.Exists(folderUri.LocalPath);
            }
            INMDSDirectory directory = null;
            try
            {
                directory = UriAccessFactory.OpenUriAs<INMDSDirectory>(folderUri);
                return directory != null;
            }
            finally
            {
                Release(directory);
            }
        }

        /// <summary>
        /// Folders are made on local volumes only; false when the folder cannot be made.
        /// </summary>
        public bool CreateFolder(Uri folderUri)
        {
            if (!folderUri.IsFile)
            {
                return false;
            }
            try
            {
                Directory.CreateDirectory(folderUri.LocalPath);
                return true;
            }
            catch (Exception e)
            {
                if (!e.IsIORelatedException())
                {
                    throw;
                }
                return false;
            }
        }

        /// <summary>
        /// Asks the device's connector to eject it; a missing connector does nothing.
        /// </summary>
        public void Eject()
        {
            INMDSDeviceControl control = null;
            try
            {
                control = UriAccessFactory.OpenUriAs<INMDSDeviceControl>(DeviceUri);
                if (control != null)
                {
                    control.Eject();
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
                Release(control);
            }
        }

        public void Dispose()
        {
            lock (volumes)
            {
                volumes.Clear();
            }
            GC.SuppressFinalize(this);
        }

        static void Release(object comObject)
        {
            if (comObject != null && Marshal.IsComObject(comObject))
            {
                Marshal.FinalReleaseComObject(comObject);
            }
        }

        #endregion
    }
}
