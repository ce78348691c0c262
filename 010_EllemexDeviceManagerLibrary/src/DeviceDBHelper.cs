using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows;
using System.Xml;

using NeDevDBLib;

using Ellemex.Framework.SmmContracts.MediaLibrary;
using Ellemex.Framework.Toolkit;

namespace Ellemex.DeviceManagerLibrary
{
    #region Helper class

    public static class DeviceDBHelper
    {
        #region Static fields and properties

        private static readonly Uri defaultMusicFolder = new Uri(Properties.Settings.Default.DefaultMusicFolder, UriKind.Relative);
        private static readonly Uri defaultVideosFolder = new Uri(Properties.Settings.Default.DefaultVideoFolder, UriKind.Relative);
        private static readonly Uri defaultPhotosFolder = new Uri(Properties.Settings.Default.DefaultPhotoFolder, UriKind.Relative);

        private static string sourceDBFolderPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, Properties.Settings.Default.DeviceDbFolderName);
        private static string deviceFolderPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), Properties.Settings.Default.MediaHubDbFolderName);
        /// <summary>
        /// Reading DeviceFolderPath here creates the per-user folder during type initialization. If
        /// that fails it returns null, and Path.Combine then throws ArgumentNullException from the
        /// static constructor.
        /// </summary>
        private static string localDBFolderPath = Path.Combine(DeviceFolderPath,  Properties.Settings.Default.DeviceDbFolderName);

        public const string UnknownMethod                        = "USB";
        public const string UnknownAdvancedSimpleProfile         = "UN_ASP";
        public const string UnknownAdvancedVideoCoding           = "UN_AVC";
        public const string UnknownAudioVideoInterleave          = "UN_AVI";
        public const string UnknownDigitalVideoExpress           = "UN_AVI(DIVX)";
        public const string UnknownOpenDigitalVideoExpress       = "UN_AVI(XVID)";
        public const string UnknownH263                          = "UN_H263";
        public const string Unknown3GPMpeg4                      = "UN_3GPMP4";
        public const string UnknownWindowsMediaVideo             = "UN_WMV";
        
        public const string UnknownSpecialType                   = "Qtek 8500[SmartPhone;320x240;0]";
        public const string UnknownActiveSyncMethod              = "ActiveSync";

        public const string UnknownWindowsMediaVideoSpecialType  = "HP iPAQ hx2795[PocketPC;320x240;0]";
        
        #endregion

        /// <summary>
        /// Creates the folder on first read. Returns null instead of throwing when creation fails
        /// with an IO-related error, so callers must handle null.
        /// </summary>
        public static String DeviceFolderPath
        { 
            get
            { 
                try
                {
                    if (!Directory.Exists(deviceFolderPath))
                    {
                        Directory.CreateDirectory(deviceFolderPath);
                    }
                }
                catch (Exception ex)
                {
                    // IO related exceptions should not crash the application.
                    if (ex.IsIORelatedException())
                    {
                        Trace.Fail(ex.ToString());
                        return null;
                    }
                    throw;
                }
                return deviceFolderPath;
            }
        }

        /// <summary>
        /// Same contract as DeviceFolderPath: the folder is created on demand, and null is returned
        /// on IO failure.
        /// </summary>
        public static String LocalDBFolderPath
        {
            get
            {
                try
                {
                    if (!Directory.Exists(localDBFolderPath))
                    {
                        Directory.CreateDirectory(localDBFolderPath);
                    }
                }
                catch (Exception ex)
                {
                    // IO related exceptions should not crash the application.
                    if (ex.IsIORelatedException())
                    {
                        Trace.Fail(ex.ToString());
                        return null;
                    }
                    throw;
                }
                return localDBFolderPath;
            }
        }

        /// <summary>
        /// Throws ArgumentNullException from Path.Combine when LocalDBFolderPath returns null.
        /// </summary>
        public static String LocalVersionFilePath
        {
            get
            {
                return Path.Combine(LocalDBFolderPath, Properties.Settings.Default.DeviceDbVersionFileName);
            }
        }

        public static String LocalDBFilePath
        {
            get
            {
                return Path.Combine(LocalDBFolderPath, Properties.Settings.Default.DeviceDbFileName);
            }
        }
        
        public static String SourceDBFolderPath
        {
            get
            {
                return sourceDBFolderPath;
            }
        }

        public static String SourceVersionFilePath
        {
            get
            {
                return Path.Combine(SourceDBFolderPath, Properties.Settings.Default.DeviceDbVersionFileName);
            } 
        }

        public static String SourceDBFilePath
        {
            get
            {
                return Path.Combine(SourceDBFolderPath, Properties.Settings.Default.DeviceDbFileName);
            } 
        }       

        #region Send device database APIs
        /// <summary>
        /// Query manufactures and rules from Ellemex Device database.
        /// </summary>
        public static Ellemex.DeviceManagerLibrary.QueryManufacturersResult Manufacturers
        {
            get {
                DeviceDBAdapter adapter = DeviceDBAdapter.Instance;
                return adapter.Manufacturers;
            }
        }
         
        /// <summary>
        /// Any MediaKind other than Audio, Video or Image falls back to the video profile type.
        /// </summary>
        static public NeDevDBProfileMediaType GetProfileMediaType(MediaKind mediaKind)
        {
            NeDevDBProfileMediaType profileMediaType = NeDevDBProfileMediaType.DEVDB_PROFILE_VIDEO;

            switch (mediaKind)
            {
                case MediaKind.Music:
                    profileMediaType = NeDevDBProfileMediaType.DEVDB_PROFILE_AUDIO;
                    break;
                case MediaKind.Video:
                    profileMediaType = NeDevDBProfileMediaType.DEVDB_PROFILE_VIDEO;
                    break;
                case MediaKind.Picture:
                    profileMediaType = NeDevDBProfileMediaType.DEVDB_PROFILE_IMAGE;
                    break;
            }
            return profileMediaType;
        }

        /// <summary>
        /// Unmatched kinds fall back to %VIDEO%. The image token is spelled "%PICTRUE%" and has to
        /// match the placeholder names used in the database exactly.
        /// </summary>
        static public string GetPlaceholderIdentifier(MediaKind mediaKind)
        {
            string tempIdentifier = "%VIDEO%";

            switch ( mediaKind )
            {
                case MediaKind.Music:
                    tempIdentifier = "%AUDIO%";
                    break;
                case MediaKind.Video:
                    tempIdentifier = "%VIDEO%";
                    break;
                case MediaKind.Picture:
                    tempIdentifier = "%PICTRUE%";
                    break;
            }
            return tempIdentifier;
        }

        /// <summary>
        /// Query transcode profile from Ellemex Device database.
        /// </summary>
        /// <param name="targetDevice">
        /// Specified device's information.
        /// </param>
        /// <param name="mediaKind">
        /// Specified the transcode rule kind.
        /// </param>
        /// <returns>
        /// The transcoder info of the device.
        /// </returns>
        static public TranscoderInfo QueryProfile(DeviceItem targetDevice, MediaKind mediaKind)
        {
            if (targetDevice == null)
            {
                throw new ArgumentNullException("targetDevice");
            }

            // Get a tuple for device's profile first.
            TranscoderInfo deviceProfile = targetDevice.GetProfile(mediaKind);


            // If the transcode profile is null .
            if (deviceProfile.TranscoderProfile == null)
            {
                // If the device methodID and typeID are null, business can't do anything. 
                if (!string.IsNullOrEmpty(targetDevice.MethodId) && !string.IsNullOrEmpty(targetDevice.TypeId) && mediaKind != default(MediaKind))
                {
                    Trace.TraceInformation("<MethodId:{0};TypeId:{1}>", targetDevice.MethodId, targetDevice.TypeId);
                    // Query database
                    deviceProfile = QueryProfile(targetDevice.MethodId, targetDevice.TypeId, mediaKind);
                    // For the device didn't exist in DB.
                    if (deviceProfile.TranscoderProfile != null)
                    {
                        targetDevice.SaveProfile(mediaKind, deviceProfile);
                    }
                }
            }
            return deviceProfile;
        }

        /// <summary>
        /// Query profile from Ellemex Device Database.
        /// </summary>
        /// <param name="methodId">
        /// Method id of the device.
        /// </param>
        /// <param name="typeId">
        /// Type id of the device.
        /// </param>
        /// <param name="mediaKind">
        /// Specified the transcode rule kind.
        /// </param>
        /// <returns>
        /// The transcoder info found for the method id and type id.
        /// </returns>
        static public TranscoderInfo QueryProfile(string methodId, string typeId, MediaKind mediaKind)
        {
            MediaInfo mediaInfo = new MediaInfo(GetProfileMediaType(mediaKind));
            ProfileInfo profileInfo = new ProfileInfo(NeDevDBProfileType.DEVDB_PROFILETYPE_DEVICE, 
                                                      methodId, 
                                                      typeId, 
                                                      mediaInfo, 
                                                      string.Empty);

            // Query profile from the adapter.
            TranscoderInfo transInfo = DeviceDBAdapter.Instance.QueryProfile(profileInfo);

            return transInfo;
        }

        /// <summary>
        /// Query transcode profile from Ellemex Device database.
        /// </summary>
        /// <param name="targetDevice">
        /// Specified device's information.
        /// </param>
        /// <param name="modelId">
        /// The model id of the device. It is only needed by Unknown device API.
        /// </param>
        /// <param name="mediaKind">
        /// Specified the transcode rule kind.
        /// </param>
        /// <returns>
        /// The transcoder info of the device.
        /// </returns>
        static public TranscoderInfo QueryProfile(DeviceItem targetDevice, 
                                                  string modelId, 
                                                  MediaKind mediaKind)
        {
            if (targetDevice == null)
            {
                throw new ArgumentNullException("targetDevice");
            }

            // Get a tuple for device's profile first.
            TranscoderInfo deviceProfile = targetDevice.GetProfile(mediaKind);

            // If the transcode profile is null .
            if (deviceProfile.TranscoderProfile == null)
            {
                MediaInfo mediaInfo = new MediaInfo(GetProfileMediaType(mediaKind));
                // Lookup by model id alone: method and type ids are passed empty, so the database
                // matches on modelId.
                ProfileInfo profileInfo = new ProfileInfo(NeDevDBProfileType.DEVDB_PROFILETYPE_DEVICE,
                                                          string.Empty,
                                                          string.Empty,
                                                          mediaInfo,
                                                          modelId);

                // Query profile from the adapter.
                deviceProfile = DeviceDBAdapter.Instance.QueryProfile(profileInfo);

                // If a profile was found, save it.
                if (deviceProfile.TranscoderProfile != null)
                {
                    targetDevice.SaveProfile(mediaKind, deviceProfile);
                }
            }

            return deviceProfile;
        }

        /// <summary>
        /// Query wifi type from Ellemex Device database.
        /// </summary>
        /// <param name="targetDevice">
        /// Specified device's information.
        /// </param>
        /// <returns>
        /// A string that is the wifi type.
        /// </returns>
        static public String QueryWifiType(DeviceItem targetDevice)
        {
            if (targetDevice == null)
            {
                throw new ArgumentNullException("targetDevice");
            }

            string modelId = string.Empty;

            // Only user-defined devices carry a model id; for others an empty string is passed and
            // the lookup relies on method and type ids.
            if (targetDevice.IsUserDefinedDevice) {
                modelId = UnknownDeviceHelper.GetNodeValue(targetDevice.DeviceId, UnknownDeviceElementNodeName.ModelId);
            }

            return DeviceDBAdapter.Instance.QueryWifiType(modelId, targetDevice.MethodId, targetDevice.TypeId);
        }

        /// <summary>
        /// Query usb type from Ellemex Device database.
        /// </summary>
        /// <param name="targetDevice">
        /// Specified device's information.
        /// </param>
        /// <returns>
        /// A string that is the usb type.
        /// </returns>
        static public String QueryUsbType(DeviceItem targetDevice)
        {
            if (targetDevice == null)
            {
                throw new ArgumentNullException("targetDevice");
            }

            string modelId = string.Empty;

            if (targetDevice.IsUserDefinedDevice) {
                modelId = UnknownDeviceHelper.GetNodeValue(targetDevice.DeviceId, UnknownDeviceElementNodeName.ModelId);
            }
            return DeviceDBAdapter.Instance.QueryUsbType(modelId, targetDevice.MethodId, targetDevice.TypeId);
        }

        /// <summary>
        /// Query unknown device profile according to specified device info.
        /// </summary>
        /// <param name="targetDevice">
        /// Specified device's information.
        /// </param>
        /// <param name="mediaKind">
        /// Specified the transcode rule kind.
        /// </param>
        /// <returns>
        /// The transcoder info of the device.
        /// </returns>
        public static TranscoderInfo QueryUnknownDeviceProfile(DeviceItem targetDevice, MediaKind mediaKind)
        {
            if (targetDevice == null)
            {
                throw new ArgumentNullException("targetDevice");
            }

            #region Trace
            Trace.TraceInformation("DeviceDBHelper.QueryUnknownDeviceProfile()");
            #endregion

            // Get a tuple for device's profile first.
            TranscoderInfo deviceProfile = targetDevice.GetProfile(mediaKind);
          
            if (deviceProfile.TranscoderProfile == null)
            {
                UnknownDeviceProfile unknownProfile = new UnknownDeviceProfile(targetDevice);
                // Import parameters for unknown device's info 
                unknownProfile.Import();

                // A null result means the stored settings could not be mapped to an identifier,
                // and the empty cached profile is returned unchanged.
                DeviceIdentifierInfo configInfo = UnknownDeviceProfile.GetDeviceMethodType(unknownProfile);

                if (configInfo != null)
                {
                    deviceProfile = QueryUnknownDeviceProfile(targetDevice,
                                                               configInfo.IdentifierType,
                                                               configInfo.IdentifierValue,
                                                               mediaKind,
                                                               unknownProfile);
                }
            }           
            return deviceProfile;
        }

        /// <summary>
        /// Query unknown device profile from Ellemex Device Database.
        /// </summary>
        /// <param name="targetDevice">
        /// Specified device's information.
        /// </param>
        /// <param name="methodId">
        /// Method id of the device.
        /// </param>
        /// <param name="typeId">
        /// Type id of the device.
        /// </param>
        /// <param name="mediaKind">
        /// Specified the transcode rule kind.
        /// </param>
        /// <param name="unknownProfile">
        /// The settings of the unknown device.
        /// </param>
        /// <returns>
        /// The transcoder info found for the method id and type id.
        /// </returns>
        public static TranscoderInfo QueryUnknownDeviceProfile(DeviceItem targetDevice, 
                                                                string methodId, 
                                                                string typeId, 
                                                                MediaKind mediaKind, 
                                                                UnknownDeviceProfile unknownProfile)
        {
            if (typeId == null)
            {
                throw new ArgumentNullException("typeId");
            }

            MediaInfo mediaInfo = new MediaInfo(GetProfileMediaType(mediaKind));

            string tempTypeId = typeId;

			// If M string include unknown avi type, change its value to uniform type.
            if (typeId.Contains(UnknownAudioVideoInterleave))
            {
                tempTypeId = UnknownAudioVideoInterleave;
            }

            ProfileInfo profileInfo = new ProfileInfo(NeDevDBProfileType.DEVDB_PROFILETYPE_DEVICE, 
                                                      methodId, 
                                                      tempTypeId, 
                                                      mediaInfo, 
                                                      string.Empty);

            // Query profile from the adapter.
            TranscoderInfo transInfo = DeviceDBAdapter.Instance.QueryProfile(profileInfo);

            if (transInfo.TranscoderProfile != null)
            {
                // Only video profiles get the device's own resolution and bitrate written into
                // them; unknownProfile may be null for other kinds.
                if (MediaKind.Video == mediaKind)
                {
					// Debug the unknown profile was null or not.
                    if (unknownProfile == null)
                    {
                        throw new ArgumentNullException("unknownProfile");
                    }

                    #region Update database profile
                    NMTTranscoderLib.INMTranscoderProfile profile = transInfo.TranscoderProfile;

                    // Update database profile by different functions according to that file's container format.
                    if (unknownProfile.VideoContainerFormat.ToUpperInvariant().Contains("WMV"))
                    {
                        DeviceDBAdapter.UpdateUnknownDeviceWindowsMediaVideoProfile(new Size(unknownProfile.Width, unknownProfile.Height),
                                                                                     unknownProfile.Bitrate,
                                                                                     profile);
                    }
                    else
                    {
                        DeviceDBAdapter.UpdateUnknownDeviceProfile(typeId,
                                                                    new Size(unknownProfile.Width, unknownProfile.Height),
                                                                     unknownProfile.Bitrate,
                                                                     profile);
                    }

                    // Set profile with new updated values.
                    transInfo.TranscoderProfile = profile;
                    #endregion
                }

                // targetDevice is checked only after a profile is found, so a null device with no
                // match returns without throwing.
                if (targetDevice == null)
                {
                    throw new ArgumentNullException("targetDevice");
                }
                targetDevice.SaveProfile(mediaKind, transInfo);
            }

            return transInfo;
        }

        /// <summary>
        /// Query device storage path from Ellemex Device Database.
        /// </summary>
        /// <param name="targetDevice">
        /// A specified device information.
        /// </param>
        /// <param name="volumeUri">
        /// The location of volume's UniformResourceIdentifier.
        /// </param>
        /// <param name="mediaKind">
        /// Specified the info storage kind.
        /// </param>
        /// <returns>
        /// The storage path of the device.
        /// </returns>
        public static Uri TryQueryStoragePath(DeviceItem targetDevice, Uri volumeUri, MediaKind mediaKind)
        {
            string holderType = GetPlaceholderIdentifier(mediaKind);

            TranslationAndScore translationAndScore = targetDevice.GetTranslatorPath(holderType, volumeUri);

            // Score 2 means an exact translation for this placeholder, which is used directly
            // under the volume. Score 1 means a partial translation, and 0 means none.
            if (translationAndScore.Score == 2)
            {
                return new Uri(volumeUri, new Uri(translationAndScore.Translation, UriKind.Relative));
            }            

            IList<Uri> holderFormData = QuerySuggestedStoragePath(targetDevice, holderType, volumeUri);

            if (holderFormData == null || holderFormData.Count == 0)
            {
                // PC storage gets a per-machine subfolder, e.g. volume "E:/" on machine PC1
                // becomes "E:/PC1/", so several PCs sharing one drive stay apart.
                volumeUri = targetDevice.DeviceType == DeviceType.PCStorage ? 
                    new Uri(volumeUri, new Uri(Environment.MachineName + "\\", UriKind.Relative)) : volumeUri;

                if (translationAndScore.Score == 1)
                {
                    string alternateFolderSeparator = string.Empty;
                    if (!string.IsNullOrEmpty(translationAndScore.Translation))
                    {
                        // A trailing '/' is ensured before appending, e.g. "Music" becomes
                        // "Music/", so the result is read as a folder. The path is joined by
                        // string concatenation, not Uri resolution, so volumeUri must already end
                        // with a separator.
                        alternateFolderSeparator = translationAndScore.Translation.EndsWith(Path.AltDirectorySeparatorChar.ToString(), StringComparison.CurrentCultureIgnoreCase)
                           ? translationAndScore.Translation
                           : translationAndScore.Translation + Path.AltDirectorySeparatorChar;
                    }
                    return new Uri(volumeUri.OriginalString + alternateFolderSeparator);
                }

                return GenerateDeviceFolder(volumeUri, mediaKind);
            }

            // Prefers the first suggested folder that already exists on the device; otherwise the
            // first suggestion is returned even though it does not exist.
            return holderFormData.FirstOrDefault(item => targetDevice.FolderExists(item)) ?? holderFormData[0];
        }

        /// <summary>
        /// Query suggested storage path from Ellemex Device Database.
        /// </summary>
        /// <param name="targetDevice">
        /// A specified device information.
        /// </param>
        /// <param name="volumeUri">
        /// The location of volume's UniformResourceIdentifier. If set, the function will use this volume directly,
        /// otherwise, devicemanager will use the current volume info to generate volume's UniformResourceIdentifier. 
        /// </param>
        /// <param name="mediaKind">
        /// Specified the info storage kind.
        /// </param>
        /// <returns>
        /// The storage path of the device.
        /// </returns>
        public static Uri QueryStoragePath(DeviceItem targetDevice, Uri volumeUri, MediaKind mediaKind)
        {
            if (targetDevice == null)
            {
                throw new ArgumentNullException("targetDevice");
            }

            // A device with no volumes cannot host a storage path, so it is rejected before any
            // lookup.
            if (targetDevice.VolumeCount <= 0)
            {
                throw new ArgumentOutOfRangeException("targetDevice");
            }

            /// No suitable storage data can be returned if device is not writable.
            Uri deviceStorage = null;
            var needCreateDeviceStorage = true;
            // Non-writable devices always get null.
            if (targetDevice.CanWrite)
            {
                // Get a suitable volume uri according to the input one.
                Uri volumeUniformResourceIdentifier = GetSuitableVolumeUri(targetDevice, volumeUri);

                if (volumeUniformResourceIdentifier != null)
                {
                    /// Firstly, try to use stored data of device.
                    deviceStorage = targetDevice.GetStoragePath(mediaKind, volumeUniformResourceIdentifier);

                    // If stored data did not exist that will get storage path from Device database.
                    if (null == deviceStorage)
                    {
                        
                        // Get holder translation info from Device db
                        string holderType = GetPlaceholderIdentifier(mediaKind);

                        TranslationAndScore translationAndScore = targetDevice.GetTranslatorPath(holderType, volumeUniformResourceIdentifier);

                        if (translationAndScore.Score == 2)
                        {
                            deviceStorage = new Uri(volumeUniformResourceIdentifier, new Uri(translationAndScore.Translation, UriKind.Relative));
                        }
                        else
                        {
                            // If the specified translation data did not exist in database, get suggestion data from database.
                            IList<Uri> holderFormData = QuerySuggestedStoragePath(targetDevice, holderType, volumeUniformResourceIdentifier);

                            if (holderFormData == null || holderFormData.Count == 0)
                            {
                                volumeUniformResourceIdentifier = targetDevice.DeviceType == DeviceType.PCStorage ? 
                                    new Uri(volumeUniformResourceIdentifier, new Uri(Environment.MachineName + "\\", UriKind.Relative)) : volumeUniformResourceIdentifier;

                                // Scores other than 0 and 1 leave deviceStorage null here, so
                                // nothing is saved or created.
                                switch (translationAndScore.Score)
                                {
                                    case 1:
                                        string alternateFolderSeparator = string.Empty;

                                        if ( !string.IsNullOrEmpty(translationAndScore.Translation))
                                        {
                                            alternateFolderSeparator = translationAndScore.Translation.EndsWith(Path.AltDirectorySeparatorChar.ToString(), StringComparison.CurrentCultureIgnoreCase)
                                                                       ? translationAndScore.Translation
                                                                       : translationAndScore.Translation + Path.AltDirectorySeparatorChar;
                                        }
                                        deviceStorage = new Uri(volumeUniformResourceIdentifier.OriginalString + alternateFolderSeparator);
                                        break;
                                    case 0:
                                    // Get storage path base on mediaKind if there is no any folder information  base on the specified volume uri.
                                    {
                                        deviceStorage = GenerateDeviceFolder(volumeUniformResourceIdentifier, mediaKind);
                                        break;
                                    }
                                }
                            }
                            else
                            {
                                // With one suggestion it is used as-is and created below if
                                // missing. With several, an existing folder is preferred, then the
                                // first one that can be created, then the first one regardless.
                                switch (holderFormData.Count)
                                {
                                    case 1:
                                    {
                                        // Use the suggested path.
                                        deviceStorage = holderFormData[0];
                                        break;
                                    }
                                    default:
                                    {
                                        // Find the first which exist 
                                        foreach(Uri folder in holderFormData)
                                        {
                                            if (targetDevice.FolderExists(folder) == true)
                                            {
                                                deviceStorage = folder;
                                                needCreateDeviceStorage = false;
                                                break;
                                            }
                                        }
                                        if (needCreateDeviceStorage)
                                        {
                                            // try to create one of the folders
                                            foreach (Uri folder in holderFormData)
                                            {
                                                if (targetDevice.CreateFolder(folder) == true)
                                                {
                                                    deviceStorage = folder;
                                                    needCreateDeviceStorage = false;
                                                    break;
                                                }
                                            }
                                            if (needCreateDeviceStorage)
                                            {
                                                // Use the first of the suggested paths.
                                                deviceStorage = holderFormData[0];
                                            }
                                        }
                                        break;
                                    }
                                }
                            }
                        }

                        // In case storage path was set from Device database, store it.
                        if (null != deviceStorage)
                        {
                            // Cache store path for holder    
                            targetDevice.SaveStoragePath(mediaKind, volumeUniformResourceIdentifier, deviceStorage);
                        }
                    }

                    /// Check the storage path and use the path if device storage is not null.
                    if (null != deviceStorage) 
                    {   
                        // needCreateDeviceStorage is false only when the folder was found or just
                        // created in the multi-suggestion branch; the result of CreateFolder here
                        // is ignored.
                        if (needCreateDeviceStorage && !targetDevice.FolderExists(deviceStorage))
                        {
                            targetDevice.CreateFolder(deviceStorage);
                        }
                    }
                }
            }
            return deviceStorage;
        }
        #endregion

        public static String GetDeviceName(string methodId, string typeId)
        {
            return DeviceDBAdapter.Instance.GetDeviceName(methodId, typeId);
        }

        /// <summary>
        /// Falls back to the configured default folder per kind, resolved against the volume. Other
        /// kinds throw.
        /// </summary>
        private static Uri GenerateDeviceFolder(Uri volumeUri, MediaKind mediaKind)
        {
            Uri deviceStorage = null;
            switch (mediaKind)
            {
                case MediaKind.Music:
                    deviceStorage = new Uri(volumeUri, defaultMusicFolder);
                    break;
                case MediaKind.Video:
                    deviceStorage = new Uri(volumeUri, defaultVideosFolder);
                    break;
                case MediaKind.Picture:
                    deviceStorage = new Uri(volumeUri, defaultPhotosFolder);
                    break;
                default:
                    throw new ArgumentOutOfRangeException("mediaKind");
            }
            Trace.TraceInformation("GenerateDeviceFolder:{0}", deviceStorage.AbsoluteUri);
            return deviceStorage;
        }
        
        private static IList<Uri> QuerySuggestedStoragePath(DeviceItem targetDevice, string holderType, Uri volumeUri)
        {
            IList<Uri> storagePath = new List<Uri>();
            string resultString = DeviceDBAdapter.Instance.QueryHolderFormDB(targetDevice, holderType);

            if (!string.IsNullOrEmpty(resultString))
            {
                // The database returns alternatives separated by '|', e.g. "Music|My Music" gives
                // two Uris under the volume. An empty result gives an empty list, never null.
                string[] formPathString = resultString.Split('|');
                storagePath = formPathString.Select(item => new Uri( volumeUri, item)).ToList();
            }

            return storagePath;
        }

        private static Uri GetSuitableVolumeUri(DeviceItem targetDevice, Uri volumeUri)
        {
            // Use the current volume of the device when no volume was given.
            Uri suitableVolumeUri = volumeUri == null ? targetDevice.CurrentVolumeInfo.Uri : volumeUri;
            return suitableVolumeUri;
        }


        /// <summary>
        /// Copy the device database to the local folder if it is missing there or the source one is newer.
        /// </summary>
        public static void CopyDeviceDBToLocal()
        {
            string sourceVersionFileAbsolutePath = SourceVersionFilePath;
            string sourceDBFileAbsolutePath = SourceDBFilePath;

            string localVersionFileAbsolutePath = LocalVersionFilePath;
            string localDBFileAbsolutePath = LocalDBFilePath;

            try
            {
                // Copy DB if source folder exists its content
                if (File.Exists(sourceVersionFileAbsolutePath) && File.Exists(sourceDBFileAbsolutePath))
                {
                    // First run: neither stored file exists, so both are copied. If only the
                    // database exists without its version file, neither branch runs and nothing is
                    // copied.
                    if (!File.Exists(localVersionFileAbsolutePath) && !File.Exists(localDBFileAbsolutePath))
                    {
                        File.Copy(sourceVersionFileAbsolutePath, localVersionFileAbsolutePath, true);
                        File.Copy(sourceDBFileAbsolutePath, localDBFileAbsolutePath, true);
                    }
                    else if (File.Exists(localVersionFileAbsolutePath))
                    {
                        if (!File.Exists(localDBFileAbsolutePath) || IsNewVersion(new Uri(localVersionFileAbsolutePath), new Uri(sourceVersionFileAbsolutePath)))
                        {
                            // Attributes are reset to Normal before overwriting, because File.Copy
                            // with overwrite fails on a read-only target.
                            File.SetAttributes(localVersionFileAbsolutePath, FileAttributes.Normal);
                            if (File.Exists(localDBFileAbsolutePath))
                            {
                                File.SetAttributes(localDBFileAbsolutePath, FileAttributes.Normal);
                            }
                            // The version file is written before the database. If the second copy
                            // fails, the version file already claims the new version and later
                            // calls will not retry the copy unless the database is missing.
                            File.Copy(sourceVersionFileAbsolutePath, localVersionFileAbsolutePath, true);
                            File.Copy(sourceDBFileAbsolutePath, localDBFileAbsolutePath, true);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // IO failures and bad paths are only traced so a missing or locked database never
                // stops startup; any other exception is rethrown.
                if (ex.IsIORelatedException() || (ex is ArgumentException))
                {
                    Trace.Fail(ex.ToString());
                }
                else
                {
                    throw;
                }
            }
        }

        public static bool IsNewVersion(Uri oldFile, Uri newFile)
        {
            if (oldFile == null)
            {
                throw new ArgumentNullException("oldFile");
            }

            bool result = false;
            
            // A missing stored version file counts as newer so that the bundled database gets
            // copied; newFile is checked for null only after this, so a null newFile with no
            // stored file still returns true.
            if (!File.Exists(oldFile.LocalPath))
            {
                result = true;
            }
            else
            {
                if (newFile == null)
                {
                    throw new ArgumentNullException("newFile");
                }
                if (File.Exists(newFile.LocalPath))
                {
                    Version version1 = new Version(ReadVersionXml(oldFile));
                    Version version2 = new Version(ReadVersionXml(newFile));
                    result = ( version2 > version1);
                }
            }

            return result;
        }

        private static string ReadVersionXml(Uri file)
        {
            string strVersion = string.Empty;
            XmlDocument doc = new XmlDocument();
            // External entity and DTD resolution is turned off while loading the version file.
            doc.XmlResolver = null;
            doc.Load(file.LocalPath);
            // The version string is the text of the first /VersionConfig/Group/String node; if
            // that node is missing, the empty string is returned.
            XmlNode node = doc.SelectSingleNode("/VersionConfig/Group/String");
            if (node != null)
            {
                strVersion = node.InnerText;
            }

            return strVersion;
        }

        public static ConnectivityType GetConnectivityType(String methodId, String typeId)
        {
            return DeviceDBAdapter.Instance.GetConnectivityType(methodId, typeId);
        }
    }
    #endregion
}
