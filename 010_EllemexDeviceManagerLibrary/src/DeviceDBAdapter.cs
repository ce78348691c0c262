/*
 * Exposes a COM device database through one shared instance and turns its per-device records into
 * placeholder paths, Wi-Fi and USB identifier strings, connectivity types, model lists and
 * configured transcoder profiles. Each query method takes deviceDBlock, loads the database through
 * LoadDB when none is held, and fetches what it needs. Most then read value cursors after leaving
 * the lock and release the wrappers in finally blocks. QueryProfile maps the record's profile-type
 * string through translationDictionary to an extension, a factory identifier and a setter
 * delegate, which reads typed values through GetInt, GetDouble, GetBool and GetEncodingMode.
 * GetExtention stores the extension in extendName, which two setters read afterward.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Windows;
using NMTTranscoderLib;
using NeDevDBLib;
using System.IO;
using EvdaZa.Extensions;

namespace Ellemex.DeviceManagerLibrary
{
    /// <summary>
    /// Only the private constructor creates instances, and it runs once for the static instance
    /// field. All callers therefore share one deviceDB, one extendName and both dictionaries.
    /// Dispose unloads the database but does not stop later use of Instance.
    /// </summary>
    public sealed class DeviceDBAdapter : IDisposable
	{
		#region Constant

		/// <summary>
		/// These are the file extensions reported through TranscoderInfo. SetProfileParamsNDGASP
		/// and SetProfileParamsNDGAVC also compare extendName with extAvi to choose MP3 audio.
		/// </summary>
		private const string extAvi = ".avi";
		private const string extJpg = ".jpg";
        private const string ext3gp = ".3gp";
        private const string extBmp = ".bmp";

		/// <summary>
		/// QueryHolderFormDB compares these special-path key names case-insensitively. A key equal
		/// to one of the first three is returned only when the matching placeholder type is
		/// requested, and a Ringtone key is never returned.
		/// </summary>
		private const string placeHolderVideo = "Video";
		private const string placeHolderAudio = "Audio";
		private const string placeHolderPicture = "Pictures";
		private const string placeHolderRingtone = "Ringtone";
        #endregion

        
        #region ProfileTranslation and Delegate
        /// <summary>
        /// Describes one profile-type string from the database. profileTypeIdentifier goes to the
        /// transcoder profile factory or marks an image profile, fileExtension is what QueryProfile
        /// reports, and funSetProfileParams copies the device values into the created profile.
        /// Because this is a struct, TryGetValue hands out a copy of the dictionary entry.
        /// </summary>
        private struct ProfileTranslation
        {

            public string profileType;
            public string profileTypeIdentifier;
            public string fileExtension;
            public SetProfileParams funSetProfileParams;

            public ProfileTranslation(string type, string identifier, string extension, SetProfileParams profileParams)
            {
                this.profileType = type;
                this.profileTypeIdentifier = identifier;
                this.fileExtension = extension;
                this.funSetProfileParams = profileParams;
            }
        }


        /// <summary>
        /// Every setter in translationDictionary has this signature: info carries the requested
        /// media, pLookup the device's profile values, and pProfile the profile the factory
        /// created. The profile is passed by reference, yet none of the setters in this class
        /// assigns to it; they only cast it and call its setters.
        /// </summary>
        private delegate void SetProfileParams(MediaInfo info,
                                               INeDevDBValuesLookup pLookup,
                                               ref INMTranscoderProfile pProfile);



        #endregion

        #region Private Member Variables
        /// <summary>
        /// Holds the extension of the last profile type resolved by GetExtention; the ASP and AVC
        /// setters read it to pick MP3 audio when it equals .avi. It is instance state kept between
        /// calls and is left unchanged when a type is not found, so GetExtention must run before
        /// GetProfileFromDBValues in QueryProfile.
        /// </summary>
        private string extendName;
        /// <summary>
        /// The loaded database COM object. It is null before the first successful LoadDB and after
        /// UnloadDB, and any query that finds it null tries LoadDB again.
        /// </summary>
        private INeDeviceDB deviceDB;
        /// <summary>
        /// deviceDBlock guards the null check, the lazy load and the device lookup in the queries;
        /// deviceDBLoaderlock guards loading and unloading. The queries take deviceDBlock and then,
        /// through LoadDB, deviceDBLoaderlock, so code that needs both locks must take them in that
        /// order.
        /// </summary>
        private static object deviceDBlock = new object();
        private static object deviceDBLoaderlock = new object();
        /// <summary>
        /// Keyed by the profile-type strings stored in the database, such as ND_AVC, using the
        /// default case-sensitive comparer. GetProfileType returns an empty string for any database
        /// string that is not a key here.
        /// </summary>
        private Dictionary<string, ProfileTranslation> translationDictionary;
        /// <summary>
        /// Maps the database's connectivity-type strings to ConnectivityType. GetConnectivityType
        /// indexes it directly, so a string that is not a key raises KeyNotFoundException.
        /// </summary>
        private Dictionary<string, ConnectivityType> connectivityTypeDictionary;
        /// <summary>
        /// Static field initializers run before the static constructor body. The instance
        /// constructor, and the LoadDB it triggers, therefore executes before the .cctor trace
        /// mark.
        /// </summary>
        private static readonly DeviceDBAdapter instance = new DeviceDBAdapter();
        #endregion


        #region Constructor
        /// <summary>
        /// An explicit static constructor makes the type initialize on first use of a static member
        /// such as Instance. Creating the instance and loading the database are delayed until then.
        /// </summary>
        static DeviceDBAdapter()
        {
            EvdaZa.Diagnostics.Trace.SetMark(typeof(DeviceDBAdapter).FullName + " (.cctor)");
        }

        public static DeviceDBAdapter Instance
        {
            get
            {
                return instance;
            }
        }

        /// <summary>
        /// Private, so Instance is the only way in. Init runs LoadDB and then builds both
        /// dictionaries; a missing database file only leaves deviceDB null and does not stop
        /// construction.
        /// </summary>
        private DeviceDBAdapter()
        {
            EvdaZa.Diagnostics.Trace.SetMark(this.GetType().FullName + " (.ctor)");
            Init();
        }
		#endregion

        #region Init dictionary

        /// <summary>
        /// LoadDB runs first, but the dictionaries do not depend on it and are built whether or not
        /// the file exists. Dictionary.Add throws on a repeated key, so each profile-type and
        /// connectivity string must appear only once.
        /// </summary>
        private void Init()
        {
            LoadDB();

            translationDictionary = new Dictionary<string, ProfileTranslation>();



            // The AAC entry uses SetProfileParamsND, which configures the bitrate and mode only if
            // the factory's profile casts to INMTranscoderProfileAAC.
            translationDictionary.Add("AAC", new ProfileTranslation("AAC",
                "NMT.ProfileType.Audio.AAC..{2BCD688E-F531-40d3-9431-577B4ECD3454}", ".mp4", SetProfileParamsND));

            translationDictionary.Add("MP3", new ProfileTranslation("MP3",
                "NMT.ProfileType.Audio.Mp3..{14B282E9-A688-40d0-B2F9-6267C93ED5FF}", ".mp3", SetProfileParamsMP3));

            // Most video entries share one generic factory identifier and differ only in extension
            // and setter. ND_MP4 and ND_AVI both use SetProfileParamsNDGASP, and only the
            // extension stored in extendName (.mp4 or .avi) changes that setter's audio choice.
            translationDictionary.Add("ND_MP4", new ProfileTranslation("ND_MP4",
                "NMT.ProfileType.EllemexDigital.Generic..{3A1C53C4-A946-4218-939F-B744F03318F3}", ".mp4", SetProfileParamsNDGASP));
            
            translationDictionary.Add("ND_AVC", new ProfileTranslation("ND_AVC",
                "NMT.ProfileType.EllemexDigital.Generic..{3A1C53C4-A946-4218-939F-B744F03318F3}", ".mp4", SetProfileParamsNDGAVC));

            translationDictionary.Add("ND_WMV", new ProfileTranslation("ND_WMV",
                "NMT.ProfileType.Video.WindowsMedia..{8FB0CA04-6467-4f69-9A30-65C6E719F6DA}", ".wmv", SetProfileParamsNDGWMV));

            translationDictionary.Add("ND_AVI", new ProfileTranslation("ND_AVI",
                "NMT.ProfileType.EllemexDigital.Generic..{3A1C53C4-A946-4218-939F-B744F03318F3}", extAvi, SetProfileParamsNDGASP));
            translationDictionary.Add("ND_H263", new ProfileTranslation("ND_H263",
                "NMT.ProfileType.EllemexDigital.Generic..{3A1C53C4-A946-4218-939F-B744F03318F3}", ext3gp, SetProfileParamsNDG3GPH263));
            translationDictionary.Add("UN_3GPMP4", new ProfileTranslation("UN_3GPMP4",
                "NMT.ProfileType.EllemexDigital.Generic..{3A1C53C4-A946-4218-939F-B744F03318F3}", ext3gp, SetProfileParamsNDG3GPMPEG4));

            translationDictionary.Add("ND_MJPG_MOV", new ProfileTranslation("ND_MJPG_MOV",
                "NMT.ProfileType.EllemexDigital.Generic..{3A1C53C4-A946-4218-939F-B744F03318F3}", ".mov", SetProfileParamsMJPGMOV));

			// Image entries carry no setter. GetProfileFromDBValues recognizes the
			// transcoderprofile.image identifier and builds the profile with ImageProfile.Create
			// instead of the factory, so the null delegate is never invoked.
			translationDictionary.Add("JPEG", new ProfileTranslation("JPEG",
				"transcoderprofile.image", extJpg, null));

            translationDictionary.Add("BMP", new ProfileTranslation("BMP",
                "transcoderprofile.image", extBmp, null));



            // Keys are matched case-sensitively against the value the database returns for a
            // device; the key text need not equal the enum member name it maps to.
            connectivityTypeDictionary = new Dictionary<string, ConnectivityType>();

            connectivityTypeDictionary.Add("Default", ConnectivityType.Default);
            connectivityTypeDictionary.Add("ActiveSync", ConnectivityType.ActiveSync);
            connectivityTypeDictionary.Add("Android", ConnectivityType.Android);

            connectivityTypeDictionary.Add("BlackBerry", ConnectivityType.Blackberry);
            connectivityTypeDictionary.Add("Camera", ConnectivityType.Camera);
            connectivityTypeDictionary.Add("MP3orWalkman", ConnectivityType.MP3OrWalkman);
            connectivityTypeDictionary.Add("PSP", ConnectivityType.PlaystationPortable);
        }
        #endregion




		/// <summary>
		/// lock for connect or dispose deviceDB.
		/// </summary>
		/// <returns>return true if load success, else return false</returns>
		public bool LoadDB()
		{
			// Stays false when a database is already held as well as when the file is missing, so
			// false alone does not mean deviceDB is null.
			bool loadSuccess = false;

			lock (deviceDBLoaderlock)
			{
                if (this.deviceDB == null)
                {
                    // Without the local file no loader is created and deviceDB stays null, so each
                    // later query calls LoadDB again until the file exists.
                    if (File.Exists(DeviceDBHelper.LocalDBFilePath))
                    {
                        NeDeviceDBLoader _deviceDBLoader = new NeDeviceDBLoaderClass();
                        if (_deviceDBLoader != null)
                        {
                            // The loader is released right after LoadDB returns. Only the database
                            // object it produced is kept, and UnloadDB releases that object.
                            this.deviceDB = _deviceDBLoader.LoadDB(DeviceDBHelper.LocalDBFilePath);
                            
                            Marshal.ReleaseComObject(_deviceDBLoader);
                            loadSuccess = true;
                        }
                    }
                }
			}

			return loadSuccess;
		}

		/// <summary>
		/// Release DeviceDB and than reload DB file.
		/// </summary>
		public bool ReloadDB()
		{
			// Order matters: LoadDB does nothing while deviceDB is set, so the current object must
			// be released and nulled first. The returned flag is whatever LoadDB reports
			// afterward.
			this.UnloadDB();

			bool loadSucc = this.LoadDB();

			return loadSucc;
		}


		/// <summary>
		/// Releases the held database object, then creates a fresh loader only to call its
		/// UnLoadDB, and releases that loader too. With nothing loaded, the release step is skipped
		/// but the loader's UnLoadDB still runs.
		/// </summary>
		public void UnloadDB()
		{
            NeDeviceDBLoader deviceDBLoader;

			lock (deviceDBLoaderlock)
			{
				if (this.deviceDB != null)
				{
					Marshal.ReleaseComObject(this.deviceDB);
					this.deviceDB = null;
				}

                // A new loader is created here because the one used in LoadDB was released as soon
                // as loading finished.
                deviceDBLoader = new NeDeviceDBLoaderClass();
                if (deviceDBLoader != null)
                {
                    deviceDBLoader.UnLoadDB();

                    // Only a loader that is a COM object holds a reference to release.
                    if (Marshal.IsComObject(deviceDBLoader))
                    {
                        Marshal.ReleaseComObject(deviceDBLoader);
                    }
                    deviceDBLoader = null;
                }
			}
		}


        /// <summary>
        /// Query holder paths from device  db
        /// </summary>
        /// <param name="targetDevice">Specific device</param>
        /// <returns>the holder path, or an empty string if none was found</returns>
        public string QueryHolderFormDB(DeviceItem targetDevice, string placeHoldType)
        {
            // The result stays empty when the database, the device, the special-path lookup or a
            // qualifying key is missing, so callers receive an empty string rather than null.
            string result = string.Empty;
            INeDevDBDevice device = null;
            INeDevDBValuesLookup lookup = null;
            INeDevDBValues key = null;
            INeDevDBValues value = null;

            try
            {
                // The null check on targetDevice sits after the database check. With no database
                // loaded, a null device returns an empty string instead of throwing.
                lock (deviceDBlock)
                {
                    if (this.deviceDB == null)
                    {
                        this.LoadDB();
                    }

                    if (this.deviceDB != null)
                    {
                        if (targetDevice == null)
                        {
                            throw new ArgumentNullException("targetDevice");
                        }
                        // The device is looked up by the DeviceItem's MethodId and TypeId; later
                        // calls on the returned record run outside the lock.
                        device = this.deviceDB.QueryDevice(targetDevice.MethodId, targetDevice.TypeId);
                    }
                }

                if (device != null)
                {
                    // Query specialpath
                    lookup = device.QuerySpecialPathInfo();
                    if (lookup != null)
                    {
                        // Try to get key and value
                        NeDevDBValuesType keyType = NeDevDBValuesType.DEVDB_INFO_KEY;
                        NeDevDBValuesType valueType = NeDevDBValuesType.DEVDB_INFO_VALUE;

                        // Keys and values are two parallel cursors over the special-path entries.
                        // The loop below advances both together, so the Nth key pairs with the Nth
                        // value.
                        key = lookup.GetValues(keyType);
                        value = lookup.GetValues(valueType);

                        if (value != null && key != null)
                        {
                            // Returns the first value whose key survives the filters. A continue
                            // in a do-while jumps to the while condition, so skipped entries still
                            // advance both cursors. Example: with keys Video, Audio, Music and
                            // placeHoldType %AUDIO%, Video is skipped and Audio's value is
                            // returned; with %VIDEO% the Video value comes back at once. Keys
                            // other than the four placeholders are accepted for any placeHoldType.
                            do
                            {
                                // value.MoveNext runs first in the loop condition, and
                                // key.MoveNext runs only if it succeeded. The walk ends as soon as
                                // either cursor runs out, and if nothing qualified, result stays
                                // empty.
                                string keyName = key.GetValue();
                                string valueName = value.GetValue();

                                // Skip Video unless video is asked for
                                if (string.Equals(keyName, placeHolderVideo, StringComparison.OrdinalIgnoreCase)
                                    && !string.Equals(placeHoldType, @"%VIDEO%", StringComparison.OrdinalIgnoreCase))
                                {
                                    continue;
                                }

                                // Skip Audio unless audio is asked for
                                if (string.Equals(keyName, placeHolderAudio, StringComparison.OrdinalIgnoreCase)
                                    && !string.Equals(placeHoldType, @"%AUDIO%", StringComparison.OrdinalIgnoreCase))
                                {
                                    continue;
                                }

                                // Skip photo unless photo is asked for
                                if (string.Equals(keyName, placeHolderPicture, StringComparison.OrdinalIgnoreCase)
                                    && !string.Equals(placeHoldType, @"%PICTRUE%", StringComparison.OrdinalIgnoreCase))
                                {
                                    continue;
                                }

                                // Skip Ringtone
                                if (string.Equals(keyName, placeHolderRingtone, StringComparison.OrdinalIgnoreCase))
                                {
                                    continue;
                                }

                                result = valueName;
                                break;
                            }
                            while (value.MoveNext() && key.MoveNext());
                        }

                        // The cursors are released here. device and lookup are released in
                        // finally, so they are freed even when a COM call throws.
                        if (value != null)
                        {
                            Marshal.ReleaseComObject(value);
                        }

                        if (key != null)
                        {
                            Marshal.ReleaseComObject(key);
                        }
                    }
                }
            }
            catch (COMException e)
            {
                // Both catch blocks report through Trace.Fail and rethrow with throw;, which keeps
                // the original stack trace for the caller.
                Trace.Fail(e.ToString());
                throw;
            }
            catch (Exception e)
            {
                Trace.Fail(e.ToString());
                throw;
            }
            finally
            {
                if (device != null)
                {
                    Marshal.ReleaseComObject(device);
                }

                if (lookup != null)
                {
                    Marshal.ReleaseComObject(lookup);
                }
            }

            return result;
        }

        /// <summary>
        /// Returns the Wi-Fi name that the device record maps a pid/vid pair to. deviceTypeValue
        /// must hold at least two ';'-separated parts, with vid first: AAAA;BBBB gives vid AAAA and
        /// pid BBBB, and any later parts are ignored. A value with no ';' returns an empty string
        /// without touching the database.
        /// </summary>
        public string QueryWifiType(string modelId, string deviceTypeId, string deviceTypeValue)
        {
            if (modelId == null)
            {
                throw new ArgumentNullException("modelId");
            }

            if (deviceTypeId == null)
            {
                throw new ArgumentNullException("deviceTypeId");
            }

            if (deviceTypeValue == null)
            {
                throw new ArgumentNullException("deviceTypeValue");
            }
            
            string result = string.Empty;
            string pid = string.Empty;
            string vid = string.Empty;

            string[] split = deviceTypeValue.Split(new char[] { ';' });

            if (split.Length > 1)
            {
                vid = split[0];
                pid = split[1];
            }
            else
            {
                return result;
            }

            INeDevDBDevice deviceDBDevice = null;
            INeDevDBValuesLookup valuesLookup = null;
            INeDevDBDeviceEnum devicesEnumerator = null;
            INeDevDBValues pidvid = null;

            try
            {
                lock (deviceDBlock)
                {
                    if (this.deviceDB == null)
                    {
                        this.LoadDB();
                    }

                    if (this.deviceDB != null)
                    {
                        // An empty modelId selects the device by type id and value. Otherwise
                        // modelId must be an integer string, because Convert.ToInt32 throws
                        // FormatException for anything else, and the general catch rethrows that
                        // exception.
                        if (string.IsNullOrEmpty(modelId))
                        {
                            deviceDBDevice = this.deviceDB.QueryDevice(deviceTypeId, deviceTypeValue);
                        }
                        else
                        {
                            devicesEnumerator = this.deviceDB.EnumDevices();

                            if (devicesEnumerator != null)
                            {
                                deviceDBDevice = devicesEnumerator.GetDevice(Convert.ToInt32(modelId, CultureInfo.InvariantCulture));
                            }
                        }
                    }
                }

                if (deviceDBDevice != null)
                {
                    // pid is passed before vid here, the reverse of their order in
                    // deviceTypeValue.
                    valuesLookup = deviceDBDevice.GetWifiNameFromPidVid(pid, vid);

                    if (valuesLookup != null)
                    {
                        // Only the first entry of the value cursor is read, and that one string
                        // becomes the result.
                        pidvid = valuesLookup.GetValues(NeDevDBValuesType.DEVDB_INFO_VALUE);

                        result = pidvid.GetValue();
                    }
                }
            }
            catch (COMException comEx)
            {
                // Unlike the other queries, a COMException here is traced but not rethrown. The
                // method returns whatever result held, which is empty unless the value was already
                // read; other exceptions still propagate.
                Trace.Fail(comEx.ToString());
            }
            catch (Exception ex)
            {
                Trace.Fail(ex.ToString());
                throw;
            }
            finally
            {
                // All four wrappers are released whichever branch ran. The enumerator is non-null
                // only on the modelId path.
                if (deviceDBDevice != null)
                {
                    Marshal.ReleaseComObject(deviceDBDevice);
                }

                if (valuesLookup != null)
                {
                    Marshal.ReleaseComObject(valuesLookup);
                }

                if (devicesEnumerator != null)
                {
                    Marshal.ReleaseComObject(devicesEnumerator);
                }

                if (pidvid != null)
                {
                    Marshal.ReleaseComObject(pidvid);
                }
            }

            return result;
        }

        /// <summary>
        /// The reverse of QueryWifiType: the whole deviceTypeValue, unsplit, goes to
        /// GetPidVidFromWifiName, and the first value string of the returned lookup comes back. The
        /// device is chosen by modelId exactly as in QueryWifiType, and a COMException is likewise
        /// traced without rethrow, leaving the result empty unless it was already read.
        /// </summary>
        public string QueryUsbType(string modelId, string deviceTypeId, string deviceTypeValue)
        {
            if (modelId == null)
            {
                throw new ArgumentNullException("modelId");
            }

            if (deviceTypeId == null)
            {
                throw new ArgumentNullException("deviceTypeId");
            }

            if (deviceTypeValue == null)
            {
                throw new ArgumentNullException("deviceTypeValue");
            }

            string result = string.Empty;
            INeDevDBDevice deviceDBDevice = null;
            INeDevDBValuesLookup valuesLookup = null;
            INeDevDBDeviceEnum devicesEnumerator = null;
            INeDevDBValues pidvid = null;

            try
            {
                lock (deviceDBlock)
                {
                    if (this.deviceDB == null)
                    {
                        this.LoadDB();
                    }

                    if (this.deviceDB != null)
                    {
                        if (string.IsNullOrEmpty(modelId))
                        {
                            deviceDBDevice = this.deviceDB.QueryDevice(deviceTypeId, deviceTypeValue);
                        }
                        else
                        {
                            devicesEnumerator = this.deviceDB.EnumDevices();

                            if (devicesEnumerator != null)
                            {
                                deviceDBDevice = devicesEnumerator.GetDevice(Convert.ToInt32(modelId, CultureInfo.InvariantCulture));
                            }
                        }
                    }
                }

                if (deviceDBDevice != null)
                {
                    // Here the record converts the full deviceTypeValue, not a split part, into
                    // the lookup whose first value is returned.
                    valuesLookup = deviceDBDevice.GetPidVidFromWifiName(deviceTypeValue);

                    if (valuesLookup != null)
                    {
                        pidvid = valuesLookup.GetValues(NeDevDBValuesType.DEVDB_INFO_VALUE);

                        result = pidvid.GetValue();
                    }
                }
            }
            catch (COMException comEx)
            {
                Trace.Fail(comEx.ToString());
            }
            catch (Exception ex)
            {
                Trace.Fail(ex.ToString());
                throw;
            }
            finally
            {
                if (deviceDBDevice != null)
                {
                    Marshal.ReleaseComObject(deviceDBDevice);
                }
                
                if (valuesLookup != null)
                {
                    Marshal.ReleaseComObject(valuesLookup);
                }

                if (devicesEnumerator != null)
                {
                    Marshal.ReleaseComObject(devicesEnumerator);
                }

                if (pidvid != null)
                {
                    Marshal.ReleaseComObject(pidvid);
                }
            }

            return result;
        }

        /// <summary>
        /// Builds the transcoder settings for one device and media type. It selects the record's
        /// profile lookup by media type and ProfileType, maps it to a known profile-type key,
        /// derives an extension from that key and then a configured profile. When no device or no
        /// lookup is found, a result still comes back, with an empty extension and type and a null
        /// profile.
        /// </summary>
        public TranscoderInfo QueryProfile(ProfileInfo profileInfo)
        {
            if (profileInfo == null)
            {
                throw new ArgumentNullException("profileInfo");
            }


            string fileExtension = string.Empty;
            string profileType = string.Empty;

            INMTranscoderProfile transProfile = null;

            INeDevDBDevice deviceDBDevice = null;
            INeDevDBValuesLookup valuesLookup = null;

            MediaInfo profileMediaInfo = profileInfo.ProfileMediaInfo;
            TranscoderInfo transInfo = null;


            try
            {
                lock (deviceDBlock)
                {
                    if (this.deviceDB == null)
                    {
                        this.LoadDB();
                    }

                    if (this.deviceDB != null)
                    {
                        // A non-empty ModelId must be an integer string; it indexes the
                        // enumerator's devices instead of the type id/value lookup.
                        if (string.IsNullOrEmpty(profileInfo.ModelId))
                        {
                            deviceDBDevice = this.deviceDB.QueryDevice(profileInfo.DeviceTypeId, profileInfo.DeviceTypeValue);
                        }
                        else
                        {
                            INeDevDBDeviceEnum devicesEnumerator = this.deviceDB.EnumDevices();

                            if (devicesEnumerator != null)
                            {
                                deviceDBDevice = devicesEnumerator.GetDevice(Convert.ToInt32(profileInfo.ModelId, CultureInfo.InvariantCulture));
                            }
                        }
                    }
                }

                if (deviceDBDevice != null)
                {
					
					// profileMediaInfo comes from profileInfo.ProfileMediaInfo and is dereferenced
					// here and in GetProfileType, so it must not be null once a device is found.
					valuesLookup = deviceDBDevice.SelectProfileByType(profileMediaInfo.ProfileMediaType, profileInfo.ProfileType);

                    if (valuesLookup != null)
                    {
                        // GetProfileType returns empty for database strings with no dictionary
                        // entry. GetExtention then leaves fileExtension empty and extendName
                        // untouched, and GetProfileFromDBValues produces a null profile.
                        profileType = this.GetProfileType(profileMediaInfo, valuesLookup);
						//get fileExtension.
						this.GetExtention(profileType, out fileExtension);
						// due to device db not update yet, set UN_3GPMP4 temperarily.
						if (profileInfo.DeviceTypeValue.Contains("UN_3GPMP4"))
						{
							// The override comes after GetExtention, so fileExtension still
							// reflects the database's own type while the profile is built from the
							// UN_3GPMP4 entry. That entry's setter does not read extendName.
							profileType = "UN_3GPMP4";
						}
						// Must stay after GetExtention, because the ASP and AVC setters read the
						// extendName it just stored.
						this.GetProfileFromDBValues(profileType, profileMediaInfo, valuesLookup, out transProfile);
                    }
                }
            }
            catch (COMException comEx)
            {
                Trace.Fail(comEx.ToString());
                throw;
            }
            catch (Exception ex)
            {
                Trace.Fail(ex.ToString());
                throw;
            }
            finally
            {
                // Built in finally, so it exists even when an exception escapes, although a
                // rethrown exception means the caller never receives it. On success it carries the
                // extension, the resolved type and the profile, which is not released here.
                transInfo = new TranscoderInfo(fileExtension, profileType, transProfile);

                if (deviceDBDevice != null)
                {
                    Marshal.ReleaseComObject(deviceDBDevice);
                }

                if (valuesLookup != null)
                {
                    Marshal.ReleaseComObject(valuesLookup);
                }
            }

            return transInfo;
        }

        /// <summary>
        /// Reads the connectivity-type string from the device's info values and maps it through
        /// connectivityTypeDictionary. It returns Default when the database is missing, the device
        /// is unknown or the value is absent. A string with no dictionary entry throws
        /// KeyNotFoundException, which the general catch traces and rethrows.
        /// </summary>
        public ConnectivityType GetConnectivityType(string methodId, string typeId)
        {
            ConnectivityType result = ConnectivityType.Default;
            INeDevDBDevice deviceDBDevice = null;
            INeDevDBValuesLookup valuesLookup;

            try
            {
                lock (deviceDBlock)
                {
                    if (this.deviceDB == null)
                    {
                        this.LoadDB();
                    }

                    if (this.deviceDB != null)
                    {
                        deviceDBDevice = this.deviceDB.QueryDevice(methodId, typeId);
                    }
                }

                if (deviceDBDevice != null)
                {
                    valuesLookup = deviceDBDevice.QueryDeviceInfo();

                    if (valuesLookup != null)
                    {
                        INeDevDBValues connectivityTypeValue = valuesLookup.GetValues(NeDevDBValuesType.DEVDB_INFO_CONNECTIVITY_TYPE);

                        if (connectivityTypeValue != null)
                        {
                            string typeValueString = connectivityTypeValue.GetValue();
                            result = this.connectivityTypeDictionary[typeValueString];
                        }
                    }

                    // The lookup is released here rather than in finally, since it is only
                    // assigned inside this branch.
                    if (valuesLookup != null)
                    {
                        Marshal.ReleaseComObject(valuesLookup);
                        valuesLookup = null;
                    }
                }
            }
            catch (COMException comEx)
            {
                Trace.Fail(comEx.ToString());
                throw;
            }
            catch (Exception ex)
            {
                Trace.Fail(ex.ToString());
                throw;
            }
            finally
            {
                if (deviceDBDevice != null)
                {
                    Marshal.ReleaseComObject(deviceDBDevice);
                }
            }


            return result;
        }

        /// <summary>
        /// Builds the distinct manufacturer names, manufacturer/model pairs and per-model info from
        /// the tested-devices lookup by walking three parallel cursors: model id, caption and
        /// capabilities. Entries whose capabilities string is exactly "1" are left out. The result
        /// is null when the database or the lookup is unavailable; otherwise it is a new
        /// QueryManufacturersResult, possibly with empty lists.
        /// </summary>
        public QueryManufacturersResult Manufacturers
        {
            get
            {
                QueryManufacturersResult result = null;
                IList<string> deviceManufacturers = new List<string>();
                IList<KeyValuePair<string, string>> manufModelMap = new List<KeyValuePair<string, string>>();
                IList<KeyValuePair<string, DeviceModelInfo>> deviceInfoMap = new List<KeyValuePair<string, DeviceModelInfo>>();

                INeDevDBDeviceEnum deviceDBDevicesEnumerator = null;
                INeDevDBValuesLookup valuesLookup = null;

                try
                {
                    lock (deviceDBlock)
                    {
                        if (this.deviceDB == null)
                        {
                            this.LoadDB();
                        }

                        if (this.deviceDB != null)
                        {
                            deviceDBDevicesEnumerator = this.deviceDB.EnumDevices();
                        }
                    }

                    if (deviceDBDevicesEnumerator != null)
                    {
                        // The lookup from GetTestedDevices supplies the model id, caption and
                        // capabilities cursors walked below.
                        valuesLookup = deviceDBDevicesEnumerator.GetTestedDevices();

                        if (valuesLookup != null)
                        {
                            INeDevDBValues modelId = null;
                            INeDevDBValues modelCaption = null;
                            INeDevDBValues capabilities = null;
                            INeDevDBValues modelManufName = null;

							   do
                            {
                                DeviceModelInfo deviceModelInfo = null;
                                // Each pass reads the three cursors at the same position, and the
                                // loop condition advances them together. The walk stops when any
                                // of them has no next entry, checked in the order model id,
                                // caption, capabilities.
                                modelId = valuesLookup.GetValues(NeDevDBValuesType.DEVDB_INFO_MODEL_ID);
                                string strmodelId = modelId.GetValue();
                                modelCaption = valuesLookup.GetValues(NeDevDBValuesType.DEVDB_INFO_MODEL_CAPTION);
                                string strmodelCaption = modelCaption.GetValue();
                                capabilities = valuesLookup.GetValues(NeDevDBValuesType.DEVDB_INFO_CAPABILITIES);
                                string strCapabilities = capabilities.GetValue();
                                
                                INeDevDBDevice deviceDBDevice = null;
                                // strmodelId must parse as an integer under the invariant culture;
                                // otherwise Int32.Parse throws and the whole property rethrows.
                                deviceDBDevice = deviceDBDevicesEnumerator.GetDevice(Int32.Parse(strmodelId, CultureInfo.InvariantCulture));
                                if (deviceDBDevice != null && !(strCapabilities.Equals("1")))
                                {
                                    // Each model's manufacturer name is the first entry of its
                                    // manufacturers lookup.
                                    INeDevDBValuesLookup deviceDBLookup = deviceDBDevice.QueryManufacturers();
                                    modelManufName = deviceDBLookup.GetValues(NeDevDBValuesType.DEVDB_INFO_MODEL_MANUF_NAME);
                                    string modelManufNameValue = modelManufName.GetValue();

                                    // The condition reduces to: the name is non-empty and not
                                    // already in the list, ignoring case. Acme followed by ACME
                                    // keeps only Acme, so the first spelling seen is the one
                                    // stored.
                                    if (deviceManufacturers != null && !string.IsNullOrEmpty(modelManufNameValue) &&
                                        !(deviceManufacturers.Count != 0 &&
                                        (deviceManufacturers.Count > 0 && deviceManufacturers.Any(item => string.Equals(item, modelManufNameValue, StringComparison.OrdinalIgnoreCase)))))
                                    {
                                        deviceManufacturers.Add(modelManufNameValue);
                                    }

                                    // A pair is added for every qualifying entry, so a
                                    // manufacturer appears once per model, and duplicates are
                                    // kept.
                                    if (!string.IsNullOrEmpty(modelManufNameValue) && !string.IsNullOrEmpty(strmodelId))
                                    {
                                        manufModelMap.Add(new KeyValuePair<string, string>(modelManufNameValue, strmodelId));
                                    }

                                    // The video device-profile lookup is handed to DeviceModelInfo
                                    // and is not released in this method.
                                    INeDevDBValuesLookup profileLookup = deviceDBDevice.SelectProfileByType(NeDevDBProfileMediaType.DEVDB_PROFILE_VIDEO, NeDevDBProfileType.DEVDB_PROFILETYPE_DEVICE);
                                    deviceModelInfo = new DeviceModelInfo(strmodelId, strmodelCaption, strCapabilities, profileLookup);
                                    // deviceInfoMap is keyed by the DeviceModelInfo's ModelId; as
                                    // a list of pairs it allows repeated keys.
                                    deviceInfoMap.Add(new KeyValuePair<string, DeviceModelInfo>(deviceModelInfo.ModelId, deviceModelInfo));
                                }
                            }
                            while (modelId.MoveNext() && modelCaption.MoveNext() && capabilities.MoveNext());
                            result = new QueryManufacturersResult(deviceManufacturers, manufModelMap, deviceInfoMap);
                        }
                    }
                }
                catch (COMException comEx)
                {
                    Trace.Fail(comEx.ToString());
                    throw;
                }
                catch (Exception ex)
                {
                    Trace.Fail(ex.ToString());
                    throw;
                }
                finally
                {
                    if (valuesLookup != null)
                    {
                        Marshal.ReleaseComObject(valuesLookup);
                    }
                }

                return result;
            }
        }

		/// <summary>
		/// Answers only whether a device record exists for the profile's DeviceTypeId and
		/// DeviceTypeValue; ModelId and the media details are not consulted. With no database
		/// loaded it returns false, and the null check on profileInfo is reached only when the
		/// database is present.
		/// </summary>
		public bool IsProfileSupported(ProfileInfo profileInfo)
		{
			bool result = false;

			INeDevDBDevice deviceDBDevice = null;

			try
			{
				lock (deviceDBlock)
				{
					if (this.deviceDB == null)
					{
						this.LoadDB();
					}

					if (this.deviceDB != null)
					{
						if (profileInfo == null)
						{
							throw new ArgumentNullException("profileInfo");
						}


						deviceDBDevice = this.deviceDB.QueryDevice(profileInfo.DeviceTypeId, profileInfo.DeviceTypeValue);
					}
				}

				if (deviceDBDevice != null)
				{
					result = true;
				}
			}
			catch (COMException comEx)
			{
				Trace.Fail(comEx.ToString());
				throw;
			}
			catch (Exception ex)
			{
				Trace.Fail(ex.ToString());
				throw;
			}
			finally
			{
				if (deviceDBDevice != null)
				{
					Marshal.ReleaseComObject(deviceDBDevice);
				}
			}

			return result;
		}

        /// <summary>
        /// Looks up the identifier type and value stored for a model id. The type comes from the
        /// lookup's key cursor and the value from its value cursor, each at its first entry, all
        /// while deviceDBlock is held. An empty modelId throws ArgumentNullException just as null
        /// does.
        /// </summary>
        public DeviceIdentifierInfo GetIdentifierTypeValue(string modelId)
        {
            if (string.IsNullOrEmpty(modelId))
            {
                throw new ArgumentNullException("modelId");
            }

            DeviceIdentifierInfo result = null;

            try
            {
                lock (deviceDBlock)
                {
                    if (this.deviceDB == null)
                    {
                        this.LoadDB();
                    }
                    else
                    {
                        INeDevDBValuesLookup lookup = this.deviceDB.QueryIdentTypeValueByModelID(modelId);
                        INeDevDBValues key = lookup.GetValues(NeDevDBValuesType.DEVDB_INFO_KEY);
                        string identifierType = key.GetValue();

                        INeDevDBValues value = lookup.GetValues(NeDevDBValuesType.DEVDB_INFO_VALUE);
                        string identifierValue = value.GetValue();

                        result = new DeviceIdentifierInfo(identifierType, identifierValue);
                    }
                }
            }
            catch (COMException comEx)
            {
                Trace.Fail(comEx.ToString());
                throw;
            }
            catch (Exception ex)
            {
                Trace.Fail(ex.ToString());
                throw;
            }

            return result;
        }

        /// <summary>
        /// Returns the model caption of the device matched by type id and value, or an empty string
        /// when the database, the device or the caption value is missing. Both arguments must be
        /// non-empty; an empty string raises ArgumentNullException just like null.
        /// </summary>
        public string GetDeviceName(string deviceTypeId, string deviceTypeValue)
        {
            if (string.IsNullOrEmpty(deviceTypeId))
            {
                throw new ArgumentNullException("deviceTypeId");
            }

            if (string.IsNullOrEmpty(deviceTypeValue))
            {
                throw new ArgumentNullException("deviceTypeValue");
            }

            string result = string.Empty;
            INeDevDBDevice deviceDBDevice = null;
            INeDevDBValuesLookup valuesLookup;

            try
            {
                lock (deviceDBlock)
                {
                    if (this.deviceDB == null)
                    {
                        this.LoadDB();
                    }

                    if (this.deviceDB != null)
                    {
                        deviceDBDevice = this.deviceDB.QueryDevice(deviceTypeId, deviceTypeValue);
                    }
                }

                if (deviceDBDevice != null)
                {
                    valuesLookup = null;
                    valuesLookup = deviceDBDevice.QueryDeviceBasicInfo();
                    INeDevDBValues deviceModelValue = valuesLookup.GetValues(NeDevDBValuesType.DEVDB_INFO_MODEL_CAPTION);

                    if (deviceModelValue != null)
                    {
                        result = deviceModelValue.GetValue();
                    }
                }
            }
            catch (COMException comEx)
            {
                Trace.Fail(comEx.ToString());
                throw;
            }
            catch (Exception ex)
            {
                Trace.Fail(ex.ToString());
                throw;
            }
            finally
            {
                if (deviceDBDevice != null)
                {
                    Marshal.ReleaseComObject(deviceDBDevice);
                }
            }

            return result;
        }

        #region Private Methods

        /// <summary>
        /// Creates the transcoder profile for a profile-type key. Image identifiers go to
        /// ImageProfile.Create; other identifiers go to the factory and then to the entry's setter,
        /// which fills the new profile from lookUp. An unknown key yields a null profile. The
        /// return value is always true, and the out parameter is assigned in finally, so it is set
        /// on every exit.
        /// </summary>
        private bool GetProfileFromDBValues(string strprofileType, MediaInfo info, INeDevDBValuesLookup lookUp, out INMTranscoderProfile transcoderProfile)
        {
            if (strprofileType == null)
            {
                throw new ArgumentNullException("strprofileType");
            }

            bool result = true;

            NMTranscoderProfileFactory factory = null;
            INMTranscoderProfile profile = null;

            try
            {
                factory = new NMTranscoderProfileFactoryClass();

                ProfileTranslation translation;
                if (this.translationDictionary.TryGetValue(strprofileType, out translation))
                {
					if (translation.profileTypeIdentifier == "transcoderprofile.image")
					{
						profile = ImageProfile.Create(lookUp);
					}
					else
					{
						// The factory is released in finally, while the profile it created is kept
						// and handed back to the caller.
						profile = factory.CreateProfile(translation.profileTypeIdentifier, null);
						translation.funSetProfileParams(info, lookUp, ref profile);
					}
                }


            }
            catch (Exception e)
            {
                Trace.Fail(e.ToString());
                throw;
            }
            finally
            {
                transcoderProfile = profile;

                if (factory != null)
                {
                    Marshal.ReleaseComObject(factory);
                }
            }

            return result;
        }

        /// <summary>
        /// Picks which database value names the profile type: audio, video and image each have
        /// their own entry, and any other media type falls back to DEVDB_INFO_VIDEO_PROFILE_TYPE,
        /// which differs from the entry used for video. The string read is returned only if it is a
        /// translationDictionary key: ND_AVC comes back unchanged, while an unlisted name becomes
        /// empty.
        /// </summary>
        private string GetProfileType(MediaInfo info, INeDevDBValuesLookup lookUp)
        {
            string result = string.Empty;
            INeDevDBValues devDBValue = null;
            NeDevDBValuesType profileTypeValue = NeDevDBValuesType.DEVDB_INFO_VIDEO_PROFILE_TYPE;
            
            switch (info.ProfileMediaType)
            {
                case NeDevDBProfileMediaType.DEVDB_PROFILE_AUDIO:
                    profileTypeValue = NeDevDBValuesType.DEVDB_INFO_AUDIO_PROFILE_TYPE;
                    break;
                case NeDevDBProfileMediaType.DEVDB_PROFILE_VIDEO:
                    profileTypeValue = NeDevDBValuesType.DEVDB_INFO_VIDEO_PROFILE;
                    break;
                case NeDevDBProfileMediaType.DEVDB_PROFILE_IMAGE:
                    profileTypeValue = NeDevDBValuesType.DEVDB_INFO_IMAGE_PROFILE;
                    break;
                default:
                    break;
            }

            devDBValue = lookUp.GetValues(profileTypeValue);
            result = devDBValue.GetValue();

            if (!this.translationDictionary.ContainsKey(result))
            {
                result = string.Empty;
            }

            return result;
        }

		/// <summary>
		/// Looks up the file extension for a profile-type key and records it in extendName as a
		/// side effect. It returns true only for a known key. For null, empty or unknown keys the
		/// out value is empty and extendName keeps its earlier value.
		/// </summary>
		private bool GetExtention(string profileType, out string extention)
		{
			string fileExtension = string.Empty;
			bool result = false;

            if (!string.IsNullOrEmpty(profileType))
            {
                ProfileTranslation translation;
                if (this.translationDictionary.TryGetValue(profileType, out translation))
                {
                    result = true;
                    this.extendName = translation.fileExtension;
                    fileExtension = translation.fileExtension;
                }
                else
                {
                    fileExtension = "";
                }
            }

			extention = fileExtension;
			return result;
		}

		#endregion

        #region Private Methods For IDispose

        /// <summary>
        /// Unloads the database and suppresses the finalizer. The shared instance stays reachable
        /// through Instance, and because UnloadDB nulls deviceDB, any later query loads the
        /// database again.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// The finalizer path does not touch the COM database; it only calls ObjectNotDisposedError
        /// and returns, so a database that was never disposed is not unloaded from here.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (!disposing)
            {
                this.ObjectNotDisposedError();
                return;
            }

            this.UnloadDB();
        }

        ~DeviceDBAdapter()
        {
            Dispose(false);
        }
        #endregion
    

        #region Profile setting methods (for IProFactory)

        /// <summary>
        /// Fills an AAC profile. Bitrate and encoding mode are written only when the profile casts
        /// to INMTranscoderProfileAAC, while channels and sample rate go through the generic audio
        /// extension whatever the cast gave. Each database value is skipped when the lookup returns
        /// null for it; the video setters instead pass values straight to GetInt, which throws on
        /// null.
        /// </summary>
        private void SetProfileParamsND(MediaInfo info,
                                        INeDevDBValuesLookup lookUp,
                                        ref INMTranscoderProfile profile)
        {
            INMTranscoderProfileAAC transProfile = null;
            INeDevDBValues bitRty = null;
            INeDevDBValues encodeMode = null;

            INMTranscoderProfileExtensionAudio audioExtension = null;
            INeDevDBValues sampleRate = null;
            INeDevDBValues channels = null;

            try
            {
                transProfile = profile as INMTranscoderProfileAAC;
                if (transProfile != null)
                {
                    bitRty = lookUp.GetValues(NeDevDBValuesType.DEVDB_INFO_AUDIO_BITRATE);
                    if (bitRty != null)
                    {
                        // GetInt accepts plain integers and decimal strings, so a stored value
                        // such as 128.000 becomes 128, and an empty value becomes 0.
                        int iAudioBitRate = GetInt(bitRty);
                        transProfile.SetBitrate(iAudioBitRate);
                    }


                    encodeMode = lookUp.GetValues(NeDevDBValuesType.DEVDB_INFO_AUDIO_ENCODING_MODE);
                    if (encodeMode != null)
                    {
                        string audioEncodeMode = GetEncodingMode(encodeMode);
                        // GetEncodingMode normalizes the stored mode to lc, he, ps, abr, cbr or
                        // vbr in lower case, or to an empty string for any other text.
                        transProfile.SetEncodingMode(audioEncodeMode);
                    }
                }



                audioExtension = profile.GetProfileExtension(
                    "NMT.ProfileExtension.Audio..{605F5F5B-0C32-4d56-8083-B1221E0078F5}")
                    as INMTranscoderProfileExtensionAudio;
                if (audioExtension != null)
                {
                    channels = lookUp.GetValues(NeDevDBValuesType.DEVDB_INFO_AUDIO_CHANNELS);
                    if (channels != null)
                    {
                        int audioChannel = GetInt(channels);
                        audioExtension.SetChannels(audioChannel);
                    }
                    
                    sampleRate = lookUp.GetValues(NeDevDBValuesType.DEVDB_INFO_AUDIO_SAMPLE_RATE);
                    if (sampleRate != null)
                    {
                        int audioSample = GetInt(sampleRate);
                        audioExtension.SetSampleRate(audioSample);
                    }
                }
            }
            catch (COMException ex)
            {
                ex.ToString();
                throw;
            }
            catch (Exception ex)
            {
                ex.ToString();
                throw;
            }
            finally
            {
                // Releases run in finally through the null-tolerant helper, so values that were
                // never fetched, or were skipped because a cast failed, are passed over.
                ReleaseComObject(bitRty);
                ReleaseComObject(encodeMode);

                ReleaseComObject(audioExtension);
                ReleaseComObject(channels);
                ReleaseComObject(sampleRate);
            }
        }

        
		/// <summary>
		/// Fills a generic profile for 3GP output. The base class id comes from the device record
		/// via GetLegalizeGuid, rate control is fixed to abr, and the audio encoder type is the
		/// database's audio profile type in lower case, so AMR becomes amr. Audio bitrate, channels
		/// and sample rate, video bitrate and frame rate are always read; width, height and aspect
		/// ratio only when the use-resolution flag is 1.
		/// </summary>
		[SuppressMessage("Microsoft.Globalization", "CA1308:NormalizeStringsToUppercase", Justification = "lower case needed for INMTranscoderProfileEllemexDigital")]
        private void SetProfileParamsNDG3GPH263(MediaInfo info,
                                                INeDevDBValuesLookup lookup,
                                                ref INMTranscoderProfile profile)
        {
            INMTranscoderProfileEllemexDigital transProfile = null;
            INeDevDBValues encodingModeTypeValue = null;
            INeDevDBValues audioEncodingType = null;  //"LC-AAC", "HE-AAC", "MP3", "WMA", "PCM"
            INeDevDBValues bitRate = null;
            INeDevDBValues audioChannels = null;
            INeDevDBValues audioSampleRate = null;
            INeDevDBValues useResolution = null;
            INeDevDBValues videoWidth = null;
            INeDevDBValues videoHeight = null;
            INeDevDBValues videoBitRate = null;
            INeDevDBValues videoFrameRates = null;

            try
            {
                transProfile = profile as INMTranscoderProfileEllemexDigital;
                if (transProfile != null)
                {
                    // set the profile type from DB.
                    Guid baseGuid = GetLegalizeGuid(lookup);
                    transProfile.SetBaseProfileClassId(baseGuid);
                    transProfile.SetRateControlType("abr");

                    // set audio encoder type.
                    audioEncodingType = lookup.GetValues(NeDevDBValuesType.DEVDB_INFO_AUDIO_PROFILE_TYPE);
                    string audioEncodeType = audioEncodingType.GetValue();
                    transProfile.SetAudioEncoderType(audioEncodeType.ToLowerInvariant());

                    ReleaseComObject(audioEncodingType);

                    // set audio encoder mode
                    string audioEncodeMode;

                    // Matching ignores case, so amr, Amr and AMR all take the fixed nb branch; any
                    // other type reads its mode through GetEncodingMode.
                    if (string.Equals(audioEncodeType, "AMR", StringComparison.OrdinalIgnoreCase))
                    {
                        // AMR with "nb" is fixed now.
                        transProfile.SetAudioEncoderMode("nb");
                    }
                    else
                    {
                        // AAC audio encode mode.
                        encodingModeTypeValue = lookup.GetValues(NeDevDBValuesType.DEVDB_INFO_AUDIO_ENCODING_MODE);
                        audioEncodeMode = GetEncodingMode(encodingModeTypeValue);
                        transProfile.SetAudioEncoderMode(audioEncodeMode);
                    }
                    // Runs on both branches. On the AMR branch the variable is still null and the
                    // helper skips it.
                    ReleaseComObject(encodingModeTypeValue);

                    // set audio bit rate
                    int bitrate = 0;
                    bitRate = lookup.GetValues(NeDevDBValuesType.DEVDB_INFO_AUDIO_BITRATE);
                    // GetInt throws ArgumentNullException if the lookup returns no values object
                    // for this entry, and the catch rethrows it.
                    bitrate = GetInt(bitRate);
                    transProfile.SetAudioBitrate(bitrate);
                    ReleaseComObject(bitRate);

                    // set audio channel
                    int channels = 0;
                    audioChannels = lookup.GetValues(NeDevDBValuesType.DEVDB_INFO_AUDIO_CHANNELS);
                    channels = GetInt(audioChannels);
                    transProfile.SetAudioChannels(channels);
                    ReleaseComObject(audioChannels);

                    //set audio sample
                    int samples = 0;
                    audioSampleRate = lookup.GetValues(NeDevDBValuesType.DEVDB_INFO_AUDIO_SAMPLE_RATE);
                    samples = GetInt(audioSampleRate);
                    transProfile.SetAudioSamplingRate(samples);
                    ReleaseComObject(audioSampleRate);

                    // set VideoEncoderType
                    transProfile.SetVideoEncoderType("mpeg4");

					// set videosize
					bool hasResolution = false;
                    // GetBool treats only the exact string 1 as true. 0, an empty value or text
                    // such as true all leave resolution off, so no size or aspect ratio is
                    // written.
                    useResolution = lookup.GetValues(NeDevDBValuesType.DEVDB_INFO_VIDEO_USE_RESOLUTION);
					hasResolution = GetBool(useResolution);
					ReleaseComObject(useResolution);

					if (hasResolution)
					{
						int sourceVideoWidth = 0;
						videoWidth = lookup.GetValues(NeDevDBValuesType.DEVDB_INFO_VIDEO_WIDTH);
						sourceVideoWidth = GetInt(videoWidth);

						int sourceVideoHeight = 0;
						videoHeight = lookup.GetValues(NeDevDBValuesType.DEVDB_INFO_VIDEO_HEIGHT);
						sourceVideoHeight = GetInt(videoHeight);

						transProfile.SetVideoWidth(sourceVideoWidth);
						transProfile.SetVideoHeight(sourceVideoHeight);

						//set video aspect ratio
						int encoderVideoWidth = sourceVideoWidth;
						int encoderVideoHeight = sourceVideoHeight;
						// Reduces the size to its lowest ratio for the aspect fields: 176x144 has
						// greatest common divisor 16 and gives 11:9. A zero width or height leaves
						// both unchanged, so the raw values are written.
						DivideByGcd(ref encoderVideoWidth, ref encoderVideoHeight);
						transProfile.SetVideoAspectRatioWidth(encoderVideoWidth);
						transProfile.SetVideoAspectRatioHeight(encoderVideoHeight);
					}

					//set videoBitRate
					int sourceVideoBitrate = 0;
                    videoBitRate = lookup.GetValues(NeDevDBValuesType.DEVDB_INFO_VIDEO_BITRATE);
                    sourceVideoBitrate = GetInt(videoBitRate);
                    transProfile.SetVideoBitrate(sourceVideoBitrate);

                    //set frameRates
                    int iframeRates = 0;
                    videoFrameRates = lookup.GetValues(NeDevDBValuesType.DEVDB_INFO_VIDEOFRAMRATES);
                    // Frame rate goes through GetInt, so a stored fractional rate such as 29.97 is
                    // truncated to 29; the ASP and AVC setters read it with GetDouble instead.
                    iframeRates = GetInt(videoFrameRates);
                    transProfile.SetVideoFrameRate(iframeRates);

                    // Video values are released only after the last one is used. Width and height
                    // stay null when the resolution flag is off, which ReleaseComObject tolerates.
                    ReleaseComObject(videoWidth);
                    ReleaseComObject(videoHeight);
                    ReleaseComObject(videoBitRate);
                    ReleaseComObject(videoFrameRates);
                }
            }
            catch (COMException ex)
            {
                ex.ToString();
                throw;
            }
            catch (Exception ex)
            {
                ex.ToString();
                throw;
            }
        }

		/// <summary>
		/// Apart from the base class id, follows SetProfileParamsNDG3GPH263 step for step,
		/// including the AMR nb case, the lower-cased encoder type and the integer frame rate. It
		/// backs the UN_3GPMP4 entry, which QueryProfile forces whenever DeviceTypeValue contains
		/// that text.
		/// </summary>
		[SuppressMessage("Microsoft.Globalization", "CA1308:NormalizeStringsToUppercase", Justification = "lower case needed for INMTranscoderProfileEllemexDigital")]
        private void SetProfileParamsNDG3GPMPEG4(MediaInfo info,
                                                 INeDevDBValuesLookup lookup,
                                                 ref INMTranscoderProfile profile)
        {
            INMTranscoderProfileEllemexDigital transProfile = null;
            INeDevDBValues encodingModeTypeValue = null;
            INeDevDBValues audioEncodingType = null;
            INeDevDBValues bitRate = null;
            INeDevDBValues audioChannels = null;
            INeDevDBValues audioSampleRate = null;
            INeDevDBValues useResolution = null;
            INeDevDBValues videoWidth = null;
            INeDevDBValues videoHeight = null;
            INeDevDBValues videoBitRate = null;
            INeDevDBValues videoFrameRates = null;

            try
            {
                transProfile = profile as INMTranscoderProfileEllemexDigital;
                if (transProfile != null)
                {
                    // set 3gpp mpeg4 device profile id.
                    Guid baseGuid = new Guid("AB31C9FB-72D0-400B-8F1F-74A0C02B589B");
                    // This setter uses a fixed base class id instead of reading one from the
                    // database, unlike the other EllemexDigital setters.
                    transProfile.SetBaseProfileClassId(baseGuid);
                    transProfile.SetRateControlType("abr");

                    // set audio encoder type.
                    audioEncodingType = lookup.GetValues(NeDevDBValuesType.DEVDB_INFO_AUDIO_PROFILE_TYPE);
                    string audioEncodeType = audioEncodingType.GetValue();
                    transProfile.SetAudioEncoderType(audioEncodeType.ToLowerInvariant());

                    ReleaseComObject(audioEncodingType);

                    // set audio encoder mode
                    string audioEncodeMode;

                    if (string.Equals(audioEncodeType, "AMR", StringComparison.OrdinalIgnoreCase))
                    {
                        // AMR with "nb" is fixed now.
                        transProfile.SetAudioEncoderMode("nb");
                    }
                    else
                    {
                        // AAC audio encode mode.
                        encodingModeTypeValue = lookup.GetValues(NeDevDBValuesType.DEVDB_INFO_AUDIO_ENCODING_MODE);
                        audioEncodeMode = GetEncodingMode(encodingModeTypeValue);
                        transProfile.SetAudioEncoderMode(audioEncodeMode);
                    }
                    // On the AMR path no mode value was fetched, so this release receives null and
                    // does nothing.
                    ReleaseComObject(encodingModeTypeValue);

                    // set audio bit rate
                    int bitrate = 0;
                    bitRate = lookup.GetValues(NeDevDBValuesType.DEVDB_INFO_AUDIO_BITRATE);
                    bitrate = GetInt(bitRate);
                    transProfile.SetAudioBitrate(bitrate);
                    ReleaseComObject(bitRate);

                    // set audio channel
                    int channels = 0;
                    audioChannels = lookup.GetValues(NeDevDBValuesType.DEVDB_INFO_AUDIO_CHANNELS);
                    channels = GetInt(audioChannels);
                    transProfile.SetAudioChannels(channels);
                    ReleaseComObject(audioChannels);

                    //set audio sample
                    int samples = 0;
                    audioSampleRate = lookup.GetValues(NeDevDBValuesType.DEVDB_INFO_AUDIO_SAMPLE_RATE);
                    samples = GetInt(audioSampleRate);
                    transProfile.SetAudioSamplingRate(samples);
                    ReleaseComObject(audioSampleRate);

                    // set VideoEncoderType
                    transProfile.SetVideoEncoderType("mpeg4");

					// set videosize
					bool hasResolution = false;
                    useResolution = lookup.GetValues(NeDevDBValuesType.DEVDB_INFO_VIDEO_USE_RESOLUTION);
					hasResolution = GetBool(useResolution);
					ReleaseComObject(useResolution);

					if (hasResolution)
					{
						int sourceVideoWidth = 0;
						videoWidth = lookup.GetValues(NeDevDBValuesType.DEVDB_INFO_VIDEO_WIDTH);
						sourceVideoWidth = GetInt(videoWidth);

						int sourceVideoHeight = 0;
						videoHeight = lookup.GetValues(NeDevDBValuesType.DEVDB_INFO_VIDEO_HEIGHT);
						sourceVideoHeight = GetInt(videoHeight);

						transProfile.SetVideoWidth(sourceVideoWidth);
						transProfile.SetVideoHeight(sourceVideoHeight);

						//set video aspect ratio
						int encoderVideoWidth = sourceVideoWidth;
						int encoderVideoHeight = sourceVideoHeight;
						// Example: a 320x240 size reduces by 80 to an aspect of 4:3.
						DivideByGcd(ref encoderVideoWidth, ref encoderVideoHeight);
						transProfile.SetVideoAspectRatioWidth(encoderVideoWidth);
						transProfile.SetVideoAspectRatioHeight(encoderVideoHeight);
					}

					//set videoBitRate
					int sourceVideoBitrate = 0;
                    videoBitRate = lookup.GetValues(NeDevDBValuesType.DEVDB_INFO_VIDEO_BITRATE);
                    sourceVideoBitrate = GetInt(videoBitRate);
                    transProfile.SetVideoBitrate(sourceVideoBitrate);

                    //set frameRates
                    int iframeRates = 0;
                    videoFrameRates = lookup.GetValues(NeDevDBValuesType.DEVDB_INFO_VIDEOFRAMRATES);
                    iframeRates = GetInt(videoFrameRates);
                    transProfile.SetVideoFrameRate(iframeRates);

                    ReleaseComObject(videoWidth);
                    ReleaseComObject(videoHeight);
                    ReleaseComObject(videoBitRate);
                    ReleaseComObject(videoFrameRates);
                }
            }
            catch (COMException ex)
            {
                ex.ToString();
                throw;
            }
            catch (Exception ex)
            {
                ex.ToString();
                throw;
            }
        }

        /// <summary>
        /// Fills a WMV profile. The generic video extension gets a forced 4:3 aspect whatever
        /// resolution follows. The WMV interface then gets one encoding pass, constant bitrate for
        /// video and audio, quality 1.0, and the device's bitrates, frame rate, channels, sample
        /// rate and advanced-codec flag. Width and height are written only when the use-resolution
        /// flag is 1, and no aspect ratio is derived from them here.
        /// </summary>
        private void SetProfileParamsNDGWMV(MediaInfo info,
                                            INeDevDBValuesLookup lookup,
                                            ref INMTranscoderProfile profile)
        {
            INMTranscoderProfileWMV transProfile = null;
            INMTranscoderProfileExtensionVideo videoExtension = null;
            INeDevDBValues bitRate = null;
            INeDevDBValues audioChannels = null;
            INeDevDBValues audioSampleRate = null;
            INeDevDBValues advanceCodec = null;

            INeDevDBValues videoWidth = null;
            INeDevDBValues videoHeight = null;
            INeDevDBValues videoBitRate = null;
            INeDevDBValues videoFrameRates = null;
            INeDevDBValues useResolution = null;


            try
            {
                // If the profile does not offer this extension, the as cast yields null and the
                // aspect settings are skipped.
                videoExtension = profile.GetProfileExtension(
                    "NMT.ProfileExtension.Video..{669F309A-FECA-43ec-AC09-F48FCADDA367}") as
                    INMTranscoderProfileExtensionVideo;

                if (videoExtension != null)
                {
                    // Fix now.
                    videoExtension.SetAspectRatioFlag("Force");
                    videoExtension.SetAspectRatioX(4);
                    videoExtension.SetAspectRatioY(3);
                }

                transProfile = profile as INMTranscoderProfileWMV;
                if (transProfile != null)
                {
                    // These settings apply only if the factory's profile casts to
                    // INMTranscoderProfileWMV; otherwise only the aspect ratio above was set.
                    transProfile.SetNumberOfEncodingPasses(1);
                    transProfile.SetVideoBitrateMode("cbr");

					bool hasResolution = false;
					useResolution = lookup.GetValues(NeDevDBValuesType.DEVDB_INFO_VIDEO_USE_RESOLUTION);
					hasResolution = GetBool(useResolution);

					if (hasResolution)
					{
						int resolutionX = 0;
						videoWidth = lookup.GetValues(NeDevDBValuesType.DEVDB_INFO_VIDEO_WIDTH);
						resolutionX = GetInt(videoWidth);

						int resolutionY = 0;
						videoHeight = lookup.GetValues(NeDevDBValuesType.DEVDB_INFO_VIDEO_HEIGHT);
						resolutionY = GetInt(videoHeight);
						transProfile.SetResolutionX(resolutionX);
						transProfile.SetResolutionY(resolutionY);
					}

                    int bitrateinUnitbit = 0;
                    videoBitRate = lookup.GetValues(NeDevDBValuesType.DEVDB_INFO_VIDEO_BITRATE);
                    bitrateinUnitbit = GetInt(videoBitRate);
                    transProfile.SetVideoBitrate(bitrateinUnitbit);

                    int iframeRates = 0;
                    videoFrameRates = lookup.GetValues(NeDevDBValuesType.DEVDB_INFO_VIDEOFRAMRATES);
                    iframeRates = GetInt(videoFrameRates);
                    // Frame rate is truncated to an integer by GetInt here too, so 14.985 becomes
                    // 14.
                    transProfile.SetFrameRate(iframeRates);

                    transProfile.SetAudioBitrateMode("cbr");


                    // Query info from device db.
                    int outputAudioBitType = 0;
                    bitRate = lookup.GetValues(NeDevDBValuesType.DEVDB_INFO_AUDIO_BITRATE);
                    outputAudioBitType = GetInt(bitRate);
                    transProfile.SetAudioBitrate(outputAudioBitType);

                    int outChannels = 0;
                    audioChannels = lookup.GetValues(NeDevDBValuesType.DEVDB_INFO_AUDIO_CHANNELS);
                    outChannels = GetInt(audioChannels);
                    transProfile.SetChannels(outChannels);

                    int outSampleRate = 0;
                    audioSampleRate = lookup.GetValues(NeDevDBValuesType.DEVDB_INFO_AUDIO_SAMPLE_RATE);
                    outSampleRate = GetInt(audioSampleRate);
                    transProfile.SetSampleRate(outSampleRate);

                    //AdvanceCodec
                    bool useAdvancedCode = false;
                    advanceCodec = lookup.GetValues(NeDevDBValuesType.DEVDB_INFO_VIDEOOUTPUT_ADVANCEDCODEC);
                    // The advanced-codec flag follows GetBool's rule: only the string 1 enables
                    // it.
                    useAdvancedCode = GetBool(advanceCodec);
                    transProfile.SetUseAdvancedCodec(useAdvancedCode);

                    double quality = 1.0;
                    transProfile.SetQuality(quality);
                }
            }
            catch (COMException ex)
            {
                ex.ToString();
                throw;
            }
            catch (Exception ex)
            {
                ex.ToString();
                throw;
            }
            finally
            {
                // Every fetched value and the extension are released in finally. transProfile is a
                // cast of the caller's profile and is left for the caller.
                ReleaseComObject(videoExtension);

                ReleaseComObject(bitRate);
                ReleaseComObject(audioChannels);
                ReleaseComObject(audioSampleRate);

                ReleaseComObject(advanceCodec);

                ReleaseComObject(useResolution);
                ReleaseComObject(videoWidth);
                ReleaseComObject(videoHeight);
                ReleaseComObject(videoBitRate);
                ReleaseComObject(videoFrameRates);
            }
        }

        /// <summary>
        /// Fills a generic profile with an MPEG-4 video encoder and sets the ASP extension options.
        /// When extendName is .avi, the audio encoder is mp3 with an empty mode; otherwise
        /// GetEncodingTypeMode splits the stored mode into type and mode. Frame rate is read as a
        /// double, so 29.97 passes through intact. Both ND_MP4 and ND_AVI use this setter, and
        /// extendName is what tells them apart.
        /// </summary>
        private void SetProfileParamsNDGASP(MediaInfo info,
                                            INeDevDBValuesLookup lookup,
                                            ref INMTranscoderProfile profile)
        {
            INMTranscoderProfileEllemexDigital transProfile = null;
            INeDevDBValues encodingModeTypeValue = null;
            INeDevDBValues bitRate = null;
            INeDevDBValues audioChannels = null;
            INeDevDBValues audioSampleRate = null;
            INeDevDBValues useResolution = null;
            INeDevDBValues videoWidth = null;
            INeDevDBValues videoHeight = null;
            INeDevDBValues videoBitRate = null;
            INeDevDBValues videoFrameRates = null;
            INMTranscoderProfileExtensionEllemexDigitalASP aspValue = null;
            INeDevDBValues use4Mv = null;
            INeDevDBValues useBvop = null;
            INeDevDBValues useQpel = null;
            INeDevDBValues useUmv = null;
            INeDevDBValues motionRange = null;
            
            try
            {
                transProfile = profile as INMTranscoderProfileEllemexDigital;
                if (transProfile != null)
                {
                    // set profile base from DB.
                    Guid baseGuid = GetLegalizeGuid(lookup);
                    transProfile.SetBaseProfileClassId(baseGuid);
                    transProfile.SetRateControlType("abr");

                    // Set audio encoder type.
                    if (string.Equals(extendName, extAvi, StringComparison.OrdinalIgnoreCase))
                    {
                        transProfile.SetAudioEncoderType("mp3");
                        transProfile.SetAudioEncoderMode("");
                    }
                    else
                    {
                        string typeMode;
                        string type;
                        string mode;

                        encodingModeTypeValue = lookup.GetValues(NeDevDBValuesType.DEVDB_INFO_AUDIO_ENCODING_MODE);
                        typeMode = GetEncodingMode(encodingModeTypeValue);

                        type = string.Empty;
                        mode = string.Empty;

                        // GetEncodingMode yields only lc, he, ps, abr, cbr, vbr or an empty
                        // string, so only lc and he match a case here, giving aac with mode lc or
                        // he. For the others, type and mode stay empty, and because
                        // GetEncodingTypeMode always returns true, those empty strings are still
                        // written to the profile.
                        if (GetEncodingTypeMode(typeMode, ref type, ref mode))
                        {
                            transProfile.SetAudioEncoderType(type);
                            transProfile.SetAudioEncoderMode(mode);
                        }
                    }

                    // set audio 
                    int outputAudioBitType = 0;
                    bitRate = lookup.GetValues(NeDevDBValuesType.DEVDB_INFO_AUDIO_BITRATE);
                    outputAudioBitType = GetInt(bitRate);
                    transProfile.SetAudioBitrate(outputAudioBitType);

                    int outAudioChannel = 0;
                    audioChannels = lookup.GetValues(NeDevDBValuesType.DEVDB_INFO_AUDIO_CHANNELS);
                    outAudioChannel = GetInt(audioChannels);
                    transProfile.SetAudioChannels(outAudioChannel);

                    int outAudioSampleRate = 0;
                    audioSampleRate = lookup.GetValues(NeDevDBValuesType.DEVDB_INFO_AUDIO_SAMPLE_RATE);
                    outAudioSampleRate = GetInt(audioSampleRate);
                    transProfile.SetAudioSamplingRate(outAudioSampleRate);

                    // Set video Encoder type.
                    transProfile.SetVideoEncoderType("mpeg4");

					// set videosize
					bool hasResolution = false;
                    useResolution = lookup.GetValues(NeDevDBValuesType.DEVDB_INFO_VIDEO_USE_RESOLUTION);
					hasResolution = GetBool(useResolution);

					if (hasResolution)
					{
						int sourceVideoWidth = 0;
						videoWidth = lookup.GetValues(NeDevDBValuesType.DEVDB_INFO_VIDEO_WIDTH);
						sourceVideoWidth = GetInt(videoWidth);

						int sourceVideoHeight = 0;
						videoHeight = lookup.GetValues(NeDevDBValuesType.DEVDB_INFO_VIDEO_HEIGHT);
						sourceVideoHeight = GetInt(videoHeight);

						transProfile.SetVideoWidth(sourceVideoWidth);
						transProfile.SetVideoHeight(sourceVideoHeight);

						//set video aspect ratio
						int encoderVideoWidth = sourceVideoWidth;
						int encoderVideoHeight = sourceVideoHeight;
						// Example: 720x576 has greatest common divisor 144 and reduces to an
						// aspect of 5:4.
						DivideByGcd(ref encoderVideoWidth, ref encoderVideoHeight);
						transProfile.SetVideoAspectRatioWidth(encoderVideoWidth);
						transProfile.SetVideoAspectRatioHeight(encoderVideoHeight);
					}

					//set video bitrate
					int sourceVideoBit = 0;
                    videoBitRate = lookup.GetValues(NeDevDBValuesType.DEVDB_INFO_VIDEO_BITRATE);
                    sourceVideoBit = GetInt(videoBitRate);
                    transProfile.SetVideoBitrate(sourceVideoBit);

                    //set videoframeRates
                    double iFrameRates = 0;
                    videoFrameRates = lookup.GetValues(NeDevDBValuesType.DEVDB_INFO_VIDEOFRAMRATES);
                    // GetDouble parses with the invariant culture, so the stored string must use a
                    // dot as decimal separator; an empty value becomes 0.
                    iFrameRates = GetDouble(videoFrameRates);

                    Trace.TraceInformation("SetProfileParamsNDGAVC, fromDB videoFrameRates:{0}", iFrameRates);
                    transProfile.SetVideoFrameRate(iFrameRates);

                    // Reads the rate back after setting it, so the trace shows what the profile
                    // actually stored next to the database value.
                    double transInFrameRate = transProfile.GetVideoFrameRate();
                    Trace.TraceInformation("SetProfileParamsNDGAVC, fromPTT profile newVideoFrameRates:{0}", transInFrameRate);
                }


                // The ASP extension is fetched from the profile independently of the cast above;
                // if the profile lacks it, these motion options are skipped.
                aspValue = profile.GetProfileExtension(
                    "NMT.ProfileExtension.EllemexDigital.ASP..{3FB785BA-1925-4aec-9AD6-DAD463747953}")
                    as INMTranscoderProfileExtensionEllemexDigitalASP;
                if (aspValue != null)
                {
                    bool enable4Mv = false;
                    use4Mv = lookup.GetValues(NeDevDBValuesType.DEVDB_INFO_VIDEOOUTPUT_4MV);
                    enable4Mv = GetBool(use4Mv);
                    aspValue.SetEnable4MV(enable4Mv);

                    
                    bool enableBvop = false;
                    useBvop = lookup.GetValues(NeDevDBValuesType.DEVDB_INFO_VIDEOOUTPUT_BVOP);
                    enableBvop = GetBool(useBvop);
                    aspValue.SetEnableBVOP(enableBvop);

                    bool enableQpel = false;
                    useQpel = lookup.GetValues(NeDevDBValuesType.DEVDB_INFO_VIDEOOUTPUT_QPEL);
                    enableQpel = GetBool(useQpel);
                    aspValue.SetEnableQPEL(enableQpel);

                    bool enableUMV = false;
                    useUmv = lookup.GetValues(NeDevDBValuesType.DEVDB_INFO_VIDEOOUTPUT_UMV);
                    enableUMV = GetBool(useUmv);
                    aspValue.SetEnableUMV(enableUMV);

                    int limitMotion = 0;
                    motionRange = lookup.GetValues(NeDevDBValuesType.DEVDB_INFO_VIDEOOUTPUT_MOTIONRANGE);
                    limitMotion = GetInt(motionRange);

                    // One database motion range sets both the horizontal and the vertical limit.
                    aspValue.SetMaxHorizontalMotionRange(limitMotion);
                    aspValue.SetMaxVeritalMotionRange(limitMotion);
                }
            }
            catch (COMException ex)
            {
                ex.ToString();
                throw;
            }
            catch (Exception ex)
            {
                ex.ToString();
                throw;
            }
            finally
            {
                // All fetched values and the extension are released here, including those left
                // null by skipped branches, which the helper ignores.
                ReleaseComObject(encodingModeTypeValue);
                ReleaseComObject(bitRate);
                ReleaseComObject(audioChannels);
                ReleaseComObject(audioSampleRate);

                ReleaseComObject(useResolution);
                ReleaseComObject(videoWidth);
                ReleaseComObject(videoHeight);
                ReleaseComObject(videoBitRate);
                ReleaseComObject(videoFrameRates);
                ReleaseComObject(aspValue);

                ReleaseComObject(use4Mv);
                ReleaseComObject(useBvop);
                ReleaseComObject(useQpel);
                ReleaseComObject(useUmv);

                ReleaseComObject(motionRange);
            }
        }

        /// <summary>
        /// Works like SetProfileParamsNDGASP but uses the avc video encoder and the AVC extension
        /// options. In the non-AVI branch only the audio encoder mode is written, straight from
        /// GetEncodingMode with no type/mode split, so no audio encoder type is set there. The AVC
        /// options map database flags to macroblocks, bidirectional prediction from the BVOP entry,
        /// deblocking, CABAC, weighted prediction and the 8x8 transform, plus integer
        /// reference-frame and motion-range limits.
        /// </summary>
        private void SetProfileParamsNDGAVC(MediaInfo info,
                                            INeDevDBValuesLookup lookup,
                                            ref INMTranscoderProfile profile)
        {
            INMTranscoderProfileEllemexDigital transProfile = null;
            INeDevDBValues encodingModeTypeValue = null;
            INeDevDBValues bitRate = null;
            INeDevDBValues audioChannels = null;
            INeDevDBValues audioSampleRate = null;
            INeDevDBValues useResolution = null;
            INeDevDBValues videoWidth = null;
            INeDevDBValues videoHeight = null;
            INeDevDBValues videoBitRate = null;
            INeDevDBValues videoFrameRates = null;
            INMTranscoderProfileExtensionEllemexDigitalAVC avcValue = null;
            INeDevDBValues bitMacroblocks = null;
            INeDevDBValues useAvcBvop = null;
            INeDevDBValues useDbf = null;
            INeDevDBValues useCabac = null;
            INeDevDBValues useWp = null;
            INeDevDBValues useTransform = null;
            INeDevDBValues useActiveRef = null;
            INeDevDBValues motionRange = null;

            try
            {
                transProfile = profile as INMTranscoderProfileEllemexDigital;
                if (transProfile != null)
                {
                    // set profile base from DB.
                    Guid baseGuid = GetLegalizeGuid(lookup);
                    transProfile.SetBaseProfileClassId(baseGuid);
                    transProfile.SetRateControlType("abr");

                    // Set audio encoder type.
                    if (string.Equals(extendName, extAvi, StringComparison.OrdinalIgnoreCase))
                    {
                        transProfile.SetAudioEncoderType("mp3");
                        transProfile.SetAudioEncoderMode("");
                    }
                    else
                    {
                        string typeMode;

                        encodingModeTypeValue = lookup.GetValues(NeDevDBValuesType.DEVDB_INFO_AUDIO_ENCODING_MODE);
                        typeMode = GetEncodingMode(encodingModeTypeValue);

                        transProfile.SetAudioEncoderMode(typeMode);
                    }

                    // set audio 
                    int outputAudioBitType = 0;
                    bitRate = lookup.GetValues(NeDevDBValuesType.DEVDB_INFO_AUDIO_BITRATE);
                    outputAudioBitType = GetInt(bitRate);
                    transProfile.SetAudioBitrate(outputAudioBitType);

                    int outAudioChannel = 0;
                    audioChannels = lookup.GetValues(NeDevDBValuesType.DEVDB_INFO_AUDIO_CHANNELS);
                    outAudioChannel = GetInt(audioChannels);
                    transProfile.SetAudioChannels(outAudioChannel);
                    
                    int outAudioSampleRate = 0;
                    audioSampleRate = lookup.GetValues(NeDevDBValuesType.DEVDB_INFO_AUDIO_SAMPLE_RATE);
                    outAudioSampleRate = GetInt(audioSampleRate);
                    transProfile.SetAudioSamplingRate(outAudioSampleRate);

                    // Set video encoder type.
                    transProfile.SetVideoEncoderType("avc");

					bool hasResolution = false;
                    useResolution = lookup.GetValues(NeDevDBValuesType.DEVDB_INFO_VIDEO_USE_RESOLUTION);
					hasResolution = GetBool(useResolution);

					if (hasResolution)
					{
						int sourceVideoWidth = 0;
						videoWidth = lookup.GetValues(NeDevDBValuesType.DEVDB_INFO_VIDEO_WIDTH);
						sourceVideoWidth = GetInt(videoWidth);

						int sourceVideoHeight = 0;
						videoHeight = lookup.GetValues(NeDevDBValuesType.DEVDB_INFO_VIDEO_HEIGHT);
						sourceVideoHeight = GetInt(videoHeight);

						transProfile.SetVideoWidth(sourceVideoWidth);
						transProfile.SetVideoHeight(sourceVideoHeight);

						//set video aspect ratio
						int encoderVideoWidth = sourceVideoWidth;
						int encoderVideoHeight = sourceVideoHeight;
						// Example: 1280x720 divides by 80 to an aspect of 16:9.
						DivideByGcd(ref encoderVideoWidth, ref encoderVideoHeight);
						transProfile.SetVideoAspectRatioWidth(encoderVideoWidth);
						transProfile.SetVideoAspectRatioHeight(encoderVideoHeight);
					}

					//set video bitrate
					int sourceVideoBit = 0;
                    videoBitRate = lookup.GetValues(NeDevDBValuesType.DEVDB_INFO_VIDEO_BITRATE);
                    sourceVideoBit = GetInt(videoBitRate);
                    transProfile.SetVideoBitrate(sourceVideoBit);

                    //set videoframeRates
                    double iFrameRates = 0;
                    videoFrameRates = lookup.GetValues(NeDevDBValuesType.DEVDB_INFO_VIDEOFRAMRATES);
                    iFrameRates = GetDouble(videoFrameRates);
                    // Frame rate is kept as a double here, and the value read back from the
                    // profile is traced next to it.
                    Trace.TraceInformation("SetProfileParamsNDGAVC, fromDB videoFrameRates:{0}", iFrameRates);
                    transProfile.SetVideoFrameRate(iFrameRates);
                    double transInFrameRate = transProfile.GetVideoFrameRate();
                    Trace.TraceInformation("SetProfileParamsNDGAVC, fromPTT profile newVideoFrameRates:{0}", transInFrameRate);
                }

                avcValue = profile.GetProfileExtension(
                    "NMT.ProfileExtension.EllemexDigital.AVC..{05F14512-E63D-4855-B864-7E0BFC736670}")
                    as INMTranscoderProfileExtensionEllemexDigitalAVC;
                if (avcValue != null)
                {
                    bool enableBit = false;
                    bitMacroblocks = lookup.GetValues(NeDevDBValuesType.DEVDB_INFO_VIDEOOUTPUT_MACROBLOCKS);
                    enableBit = GetBool(bitMacroblocks);
                    avcValue.SetEnableMacroBlocks(enableBit);

                    bool enableBvop = false;
                    useAvcBvop = lookup.GetValues(NeDevDBValuesType.DEVDB_INFO_VIDEOOUTPUT_BVOP);
                    enableBvop = GetBool(useAvcBvop);
                    avcValue.SetEnableBidirectionalPrediction(enableBvop);
                    
                    bool enableDbf = false;
                    useDbf = lookup.GetValues(NeDevDBValuesType.DEVDB_INFO_VIDEOOUTPUT_DBF);
                    enableDbf = GetBool(useDbf);
                    avcValue.SetEnableDeblocking(enableDbf);

                    bool enableCabac = false;
                    useCabac = lookup.GetValues(NeDevDBValuesType.DEVDB_INFO_VIDEOOUTPUT_CABAC);
                    enableCabac = GetBool(useCabac);
                    avcValue.SetEnableCABAC(enableCabac);

                    bool enableWp = false;
                    useWp = lookup.GetValues(NeDevDBValuesType.DEVDB_INFO_VIDEOOUTPUT_WP);
                    enableWp = GetBool(useWp);
                    avcValue.SetEnableWeightedPrediction(enableWp);

                    bool enableTransform = false;
                    useTransform = lookup.GetValues(NeDevDBValuesType.DEVDB_INFO_VIDEOOUTPUT_88_TRANSFORM);
                    enableTransform = GetBool(useTransform);
                    avcValue.SetEnable8Transform(enableTransform);

                    int enableActiveRef = 0;
                    useActiveRef = lookup.GetValues(NeDevDBValuesType.DEVDB_INFO_VIDEOOUTPUT_ACTIVEREF);
                    enableActiveRef = GetInt(useActiveRef);
                    // The active-reference entry is read as an integer rather than a flag and
                    // becomes the maximum number of reference frames.
                    avcValue.SetMaxReferenceFrames(enableActiveRef);

                    int limitMotion = 0;
                    motionRange = lookup.GetValues(NeDevDBValuesType.DEVDB_INFO_VIDEOOUTPUT_MOTIONRANGE);
                    limitMotion = GetInt(motionRange);

                    // The same motion range value limits both X and Y.
                    avcValue.SetMaxMotionRangeX(limitMotion);
                    avcValue.SetMaxMotionRangeY(limitMotion);
                }

            }
            catch (COMException ex)
            {
                ex.ToString();
                throw;
            }
            catch (Exception ex)
            {
                ex.ToString();
                throw;
            }
            finally
            {
                ReleaseComObject(encodingModeTypeValue);
                ReleaseComObject(bitRate);
                ReleaseComObject(audioChannels);
                ReleaseComObject(audioSampleRate);

                ReleaseComObject(useResolution);
                ReleaseComObject(videoWidth);
                ReleaseComObject(videoHeight);
                ReleaseComObject(videoBitRate);
                ReleaseComObject(videoFrameRates);
                ReleaseComObject(avcValue);

                ReleaseComObject(bitMacroblocks);
                ReleaseComObject(useAvcBvop);
                ReleaseComObject(useDbf);
                ReleaseComObject(useCabac);
                ReleaseComObject(useWp);
                ReleaseComObject(useTransform);
                ReleaseComObject(useActiveRef);

                ReleaseComObject(motionRange);
            }
        }

        /// <summary>
        /// Fills a generic profile with the mjpg video encoder. No audio bitrate is read, and the
        /// audio type and mode come from GetEncodingTypeMode as in the ASP setter, without the .avi
        /// case. Each value is released right after use rather than in a finally block, and the
        /// frame rate is truncated to an integer by GetInt.
        /// </summary>
        private void SetProfileParamsMJPGMOV(MediaInfo info,
                                             INeDevDBValuesLookup lookup,
                                             ref INMTranscoderProfile profile)
        {
            INMTranscoderProfileEllemexDigital transProfile = null;
            INeDevDBValues encodingModeTypeValue = null;
            INeDevDBValues audioChannels = null;
            INeDevDBValues audioSampleRate = null;
            INeDevDBValues useResolution = null;
            INeDevDBValues videoWidth = null;
            INeDevDBValues videoHeight = null;
            INeDevDBValues videoBitRate = null;
            INeDevDBValues videoFrameRates = null;

            try
            {
                transProfile = profile as INMTranscoderProfileEllemexDigital;
                if (transProfile != null)
                {
                    Guid baseGuid = GetLegalizeGuid(lookup);
                    transProfile.SetBaseProfileClassId(baseGuid);
                    transProfile.SetRateControlType("abr");

                    encodingModeTypeValue = lookup.GetValues(NeDevDBValuesType.DEVDB_INFO_AUDIO_ENCODING_MODE);
                    string typeMode = GetEncodingMode(encodingModeTypeValue);
                    string type = string.Empty;
                    string mode = string.Empty;

                    // Only lc and he from GetEncodingMode match a case in GetEncodingTypeMode,
                    // both giving aac; other modes leave type and mode empty, and those are still
                    // written.
                    if (GetEncodingTypeMode(typeMode, ref type, ref mode))
                    {
                        transProfile.SetAudioEncoderType(type);
                        transProfile.SetAudioEncoderMode(mode);
                    }
                    ReleaseComObject(encodingModeTypeValue);

                    int outAudioChannel = 0;
                    audioChannels = lookup.GetValues(NeDevDBValuesType.DEVDB_INFO_AUDIO_CHANNELS);
                    outAudioChannel = GetInt(audioChannels);
                    transProfile.SetAudioChannels(outAudioChannel);
                    ReleaseComObject(audioChannels);

                    int outAudioSampleRate = 0;
                    audioSampleRate = lookup.GetValues(NeDevDBValuesType.DEVDB_INFO_AUDIO_SAMPLE_RATE);
                    outAudioSampleRate = GetInt(audioSampleRate);
                    transProfile.SetAudioSamplingRate(outAudioSampleRate);
                    ReleaseComObject(audioSampleRate);

					// set videosize
					bool hasResolution = false;
                    useResolution = lookup.GetValues(NeDevDBValuesType.DEVDB_INFO_VIDEO_USE_RESOLUTION);
					hasResolution = GetBool(useResolution);
					
					// set video Encoder type.
                    transProfile.SetVideoEncoderType("mjpg");

					ReleaseComObject(useResolution);

					if (hasResolution)
					{
						int sourceVideoWidth = 0;

                        videoWidth = lookup.GetValues(NeDevDBValuesType.DEVDB_INFO_VIDEO_WIDTH);
                        sourceVideoWidth = GetInt(videoWidth);
                        ReleaseComObject(videoWidth);

						int sourceVideoHeight = 0;

                        videoHeight = lookup.GetValues(NeDevDBValuesType.DEVDB_INFO_VIDEO_HEIGHT);
                        sourceVideoHeight = GetInt(videoHeight);
                        ReleaseComObject(videoHeight);

						transProfile.SetVideoWidth(sourceVideoWidth);
						transProfile.SetVideoHeight(sourceVideoHeight);

						//set video aspect ratio
						int encoderVideoWidth = sourceVideoWidth;
						int encoderVideoHeight = sourceVideoHeight;
						// Example: 1920x1080 reduces by 120 to an aspect of 16:9.
						DivideByGcd(ref encoderVideoWidth, ref encoderVideoHeight);
						transProfile.SetVideoAspectRatioWidth(encoderVideoWidth);
						transProfile.SetVideoAspectRatioHeight(encoderVideoHeight);
					}

					//set videobitrate
					int sourceVideoBitrate = 0;
                    videoBitRate = lookup.GetValues(NeDevDBValuesType.DEVDB_INFO_VIDEO_BITRATE);
                    sourceVideoBitrate = GetInt(videoBitRate);
                    transProfile.SetVideoBitrate(sourceVideoBitrate);
                    ReleaseComObject(videoBitRate);

                    //set frameRates
                    int iframeRates = 0;
                    videoFrameRates = lookup.GetValues(NeDevDBValuesType.DEVDB_INFO_VIDEOFRAMRATES);
                    iframeRates = GetInt(videoFrameRates);
                    transProfile.SetVideoFrameRate(iframeRates);
                    ReleaseComObject(videoFrameRates);
                }
            }
            catch (COMException ex)
            {
                ex.ToString();
                throw;
            }
            catch (Exception ex)
            {
                ex.ToString();
                throw;
            }
        }

        /// <summary>
        /// Fills an MP3 profile. Every setting, including channels and sample rate on the generic
        /// audio extension, is written only when the profile casts to INMTranscoderProfileMP3. The
        /// AAC setter, by contrast, sets its extension regardless of its cast.
        /// </summary>
        private void SetProfileParamsMP3(MediaInfo info,
                                         INeDevDBValuesLookup lookup,
                                         ref INMTranscoderProfile profile)
        {
            INMTranscoderProfileMP3 transProfile = null;

            INMTranscoderProfileExtensionAudio audioExtension = null;

            INeDevDBValues bitRty = null;
            INeDevDBValues encodingMode = null;
            INeDevDBValues sampleRate = null;
            INeDevDBValues channels = null;
            

            try
            {
                transProfile = profile as INMTranscoderProfileMP3;
                if (transProfile != null)
                {
                    int iBitRate = 0;
                    bitRty = lookup.GetValues(NeDevDBValuesType.DEVDB_INFO_AUDIO_BITRATE);
                    iBitRate = GetInt(bitRty);
                    transProfile.SetBitrate(iBitRate);


                    int mp3EncodeMode = 0;
                    encodingMode = lookup.GetValues(NeDevDBValuesType.DEVDB_INFO_AUDIO_MP3ENCODING_MODE);
                    mp3EncodeMode = GetInt(encodingMode);
                    // The MP3 encoding-mode entry is numeric: 0 selects MP3_Normal, and any other
                    // value, 1 or otherwise, selects the other mode string. An empty value parses
                    // to 0 and so selects MP3_Normal.
                    transProfile.SetEncodingMode(mp3EncodeMode == 0 ? "MP3_Normal" : "MP3_MP3Pro");

                    audioExtension = profile.GetProfileExtension(
                        "NMT.ProfileExtension.Audio..{605F5F5B-0C32-4d56-8083-B1221E0078F5}")
                        as INMTranscoderProfileExtensionAudio;
                    if (audioExtension != null)
                    {
                        int audioChannel = 0;
                        channels = lookup.GetValues(NeDevDBValuesType.DEVDB_INFO_AUDIO_CHANNELS);
                        audioChannel = GetInt(channels);
                        audioExtension.SetChannels(audioChannel);

                        int audioSample = 0;
                        sampleRate = lookup.GetValues(NeDevDBValuesType.DEVDB_INFO_AUDIO_SAMPLE_RATE);
                        audioSample = GetInt(sampleRate);
                        audioExtension.SetSampleRate(audioSample);
                    }
                }
            }
            catch (COMException ex)
            {
                ex.ToString();
                throw;
            }
            catch (Exception ex)
            {
                ex.ToString();
                throw;
            }
            finally
            {
                // Released in finally; values not fetched because the cast failed are null and
                // skipped.
                ReleaseComObject(bitRty);
                ReleaseComObject(encodingMode);
                ReleaseComObject(sampleRate);
                ReleaseComObject(channels);
                ReleaseComObject(audioExtension);
            }
        }
        #endregion

        #region Update unknown profile

        /// <summary>
        /// profile must implement INMTranscoderProfileEllemexDigital, because the "as" cast yields
        /// null otherwise. A bitrate of zero or less keeps the profile's current video bitrate.
        /// </summary>
        public static void UpdateUnknownDeviceProfile(string type,
                                                      Size size,
                                                      int bitrate,
                                                      INMTranscoderProfile profile)
        {
            if (type == null)
            {
                throw new ArgumentNullException("type");
            }

            // Convert ProfileType to Guid
            INMTranscoderProfileEllemexDigital transProfile = profile as INMTranscoderProfileEllemexDigital;

            

            // Contains lets UN_AVI, UN_AVI(XVID) and UN_AVI(DIVX) through to GetLegalizeGuid,
            // which maps those exact names to a class id. Types without UN_AVI keep the profile's
            // existing base class.
            if (type.Contains("UN_AVI"))
            {
                Guid testGuid = GetLegalizeGuid(type);
                transProfile.SetBaseProfileClassId(testGuid);
            }

            if (bitrate > 0)
            {
                transProfile.SetVideoBitrate(bitrate);
            }


            // Size holds doubles. Convert.ToInt32 rounds to the nearest integer, with halves going
            // to the even neighbour, so 639.5 becomes 640 and 640.5 also becomes 640.
            int width = Convert.ToInt32(size.Width);
            int height = Convert.ToInt32(size.Height);

            transProfile.SetVideoWidth(width);
            transProfile.SetVideoHeight(height);

            //set video aspect ratio
            int deviceWidth = width;
            int deviceHeight = height;

            // Example: 854x480 has greatest common divisor 2 and becomes 427:240, so a size with
            // no common factor beyond 2 keeps large aspect numbers. A zero side leaves both
            // numbers as they are.
            DivideByGcd(ref deviceWidth, ref deviceHeight);
            transProfile.SetVideoAspectRatioWidth(deviceWidth);
            transProfile.SetVideoAspectRatioHeight(deviceHeight);
        }

        /// <summary>
        /// Sets only bitrate and resolution on a WMV profile, and no aspect ratio is derived. A
        /// null profile returns without doing anything. The double size is rounded to integers as
        /// in UpdateUnknownDeviceProfile, and a bitrate of zero or less keeps the profile's current
        /// video bitrate.
        /// </summary>
        public static void UpdateUnknownDeviceWindowsMediaVideoProfile(Size size, int bitrate, INMTranscoderProfile profile)
        {
            if (profile == null)
            {
                return;
            }

            INMTranscoderProfileWMV wmvProfile = profile as INMTranscoderProfileWMV;
            if (bitrate > 0)
            {
                wmvProfile.SetVideoBitrate(bitrate);
            }

            int width = Convert.ToInt32(size.Width);
            int height = Convert.ToInt32(size.Height);
            wmvProfile.SetResolutionX(width);
            wmvProfile.SetResolutionY(height);
        }


        /// <summary>
        /// Divides both numbers by their greatest common divisor using Euclid's remainder loop. For
        /// 640 and 480: 640 % 480 = 160, then 480 % 160 = 0, so the divisor is 160 and the pair
        /// becomes 4 and 3. If either number is 0, both are returned unchanged, which also avoids a
        /// division by zero.
        /// </summary>
        private static void DivideByGcd(ref int a, ref int b)
        {
            if ((0 == a) || (0 == b))
            {
                return;
            }
            int maxValue = Math.Max(a, b);
            int minValue = Math.Min(a, b);
            int tmpValue = maxValue % minValue;
            while (0 != tmpValue)
            {
                maxValue = minValue;
                minValue = tmpValue;
                tmpValue = maxValue % minValue;
            }
            a = a / minValue;
            b = b / minValue;
        }
		#endregion

        #region Private Get Helper

        /// <summary>
        /// Only the exact string 1 counts as true; the ignore-case comparison makes no difference
        /// for a digit. True, yes, 2 or an empty value all give false, and a null values object
        /// throws ArgumentNullException.
        /// </summary>
        private static bool GetBool(INeDevDBValues devDBValues)
        {
            bool result = false;

            if (devDBValues == null)
            {
                throw new ArgumentNullException("devDBValues");
            }

            try
            {
                string value = devDBValues.GetValue();
                if (!string.IsNullOrEmpty(value))
                {
                    result = string.Compare(value, "1", StringComparison.OrdinalIgnoreCase) == 0 ? true : false;
                }
            }
            catch (COMException ex)
            {
                ex.ToString();
                throw;
            }
            catch (Exception ex)
            {
                ex.ToString();
                throw;
            }

            return result;
        }

        /// <summary>
        /// Parses the value with the invariant culture. An empty or null string gives 0, and text
        /// that is not a number throws FormatException to the caller, since there is no catch here.
        /// </summary>
        internal static double GetDouble(INeDevDBValues devDBValues)
        {
            double result = 0;

            if (devDBValues == null)
            {
                throw new ArgumentNullException("devDBValues");
            }

            string str = devDBValues.GetValue();
            if (!string.IsNullOrEmpty(str))
            {
                result = Double.Parse(str, CultureInfo.InvariantCulture);
            }

            return result;
        }

        /// <summary>
        /// A value containing a dot is parsed as a double and cast, so 1536.00000000 gives 1536 and
        /// 29.97 gives 29, the fraction being dropped. The checked cast throws OverflowException,
        /// instead of wrapping, when the number is outside the int range. Values without a dot must
        /// be plain integers, and an empty value gives 0.
        /// </summary>
        internal static int GetInt(INeDevDBValues devDBValues)
        {
            int result = 0;

            if (devDBValues == null)
            {
                throw new ArgumentNullException("devDBValues");
            }

            string str = devDBValues.GetValue();
            if (!string.IsNullOrEmpty(str))
            {
                if (str.Contains("."))   //1536.00000000
                {
                    result = checked((int)Double.Parse(str, CultureInfo.InvariantCulture));
                }
                else
                {
                    result = Int32.Parse(str, CultureInfo.InvariantCulture);
                }
            }

            return result;
        }

        /// <summary>
        /// Normalizes the stored mode to one of six lower-case tokens by case-insensitive
        /// comparison, so HE gives he and CBR gives cbr. Anything else, including longer forms such
        /// as LC-AAC, gives an empty string, and a null values object throws ArgumentNullException.
        /// </summary>
        private static string GetEncodingMode(INeDevDBValues devDBValues)
        {
            string result = "";

            if (devDBValues == null)
            {
                throw new ArgumentNullException("devDBValues");
            }

            try
            {
                string value = devDBValues.GetValue();
                if (!string.IsNullOrEmpty(value))
                {
                    if (string.Equals(value, "lc", StringComparison.OrdinalIgnoreCase))
                    {
                        result = "lc";
                    }
                    else if (string.Equals(value, "he", StringComparison.OrdinalIgnoreCase))
                    {
                        result = "he";
                    }
                    else if (string.Equals(value, "ps", StringComparison.OrdinalIgnoreCase))
                    {
                        result = "ps";
                    }
                    else if (string.Equals(value, "abr", StringComparison.OrdinalIgnoreCase))
                    {
                        result = "abr";
                    }
                    else if (string.Equals(value, "cbr", StringComparison.OrdinalIgnoreCase))
                    {
                        result = "cbr";
                    }
                    else if (string.Equals(value, "vbr", StringComparison.OrdinalIgnoreCase))
                    {
                        result = "vbr";
                    }
                }
            }
            catch (COMException ex)
            {
                ex.ToString();
                throw;
            }
            catch (Exception ex)
            {
                ex.ToString();
                throw;
            }

            return result;
        }

        /// <summary>
        /// Splits a combined audio name into encoder type and mode: LC-AAC or LC gives aac/lc,
        /// HE-AAC or HE gives aac/he, and AMR gives amr/nb. WMA, MP3 and PCM give their lower-case
        /// name with an empty mode. An unmatched name leaves type and mode as the caller passed
        /// them, and the method returns true in every case, so callers cannot tell a match from no
        /// match by the result.
        /// </summary>
        private static bool GetEncodingTypeMode(string typeMode, ref string type, ref string mode)
        {
            if (typeMode == null)
            {
                throw new ArgumentNullException("typeMode");
            }

            if (type == null)
            {
                throw new ArgumentNullException("type");
            }

            if (mode == null)
            {
                throw new ArgumentNullException("mode");
            }

            if (string.Equals(typeMode, "LC-AAC", StringComparison.OrdinalIgnoreCase)
                || string.Equals(typeMode, "LC", StringComparison.OrdinalIgnoreCase))
            {
                type = "aac";
                mode = "lc";
            }
            else if (string.Equals(typeMode, "HE-AAC", StringComparison.OrdinalIgnoreCase)
                || string.Equals(typeMode, "HE", StringComparison.OrdinalIgnoreCase))
            {
                type = "aac";
                mode = "he";
            }
            else if (string.Equals(typeMode, "WMA", StringComparison.OrdinalIgnoreCase))
            {
                type = "wma";
                mode = "";
            }
            else if (string.Equals(typeMode, "AMR", StringComparison.OrdinalIgnoreCase))
            {
                type = "amr";
                mode = "nb";
            }
            else if (string.Equals(typeMode, "MP3", StringComparison.OrdinalIgnoreCase))
            {
                type = "mp3";
                mode = "";
            }
            else if (string.Equals(typeMode, "PCM", StringComparison.OrdinalIgnoreCase))
            {
                type = "pcm";
                mode = "";
            }

            return true;
        }

        /// <summary>
        /// Reads the device profile class id from the lookup and adds a leading { and a trailing }
        /// when either is missing; text already in braces is used as is. The Guid constructor then
        /// parses the result and throws FormatException for anything that is not a GUID. The values
        /// object is released in finally on every path.
        /// </summary>
        private static System.Guid GetLegalizeGuid(INeDevDBValuesLookup lookup)
        {
            Guid result;
            INeDevDBValues devDBValues = null;
            try
            {
                devDBValues = lookup.GetValues(NeDevDBValuesType.DEVDB_INFO_DEVICE_PROFILE_CLASS_ID);
                string deviceProfileClassID = devDBValues.GetValue();
                if (!deviceProfileClassID.StartsWith("{", StringComparison.OrdinalIgnoreCase))
                {
                    deviceProfileClassID = deviceProfileClassID.Insert(0, "{");
                }

                if (!deviceProfileClassID.EndsWith("}", StringComparison.OrdinalIgnoreCase))
                {
                    deviceProfileClassID = deviceProfileClassID.Insert(deviceProfileClassID.Length, "}");
                }

                result = new Guid(deviceProfileClassID);
            }
            catch (COMException ex)
            {
                ex.ToString();
                throw;
            }
            catch (Exception ex)
            {
                ex.ToString();
                throw;
            }
            finally
            {
                ReleaseComObject(devDBValues);
            }

            return result;
        }

        /// <summary>
        /// Maps three AVI type names to fixed base profile class ids. The switch compares exactly
        /// and case-sensitively, so only these three spellings have a mapped id.
        /// </summary>
        private static System.Guid GetLegalizeGuid(string type)
        {
            Guid result;
            string guid = string.Empty;
            
            switch (type)
            {
                case "UN_AVI":
                    guid = "{46FEB56D-966A-41EF-B37E-5DC6D7CAA866}";
                    break;
                case "UN_AVI(XVID)":
                    guid = "{EDD3E53C-204C-4802-AE70-AE25327CE598}";
                    break;
                case "UN_AVI(DIVX)":
                    guid = "{8B18D23E-0560-4872-8C45-4EF2973706BD}";
                    break;
            }

            result = new Guid(guid);
            return result;
        }
		#endregion

		#region Helper
		/// <summary>
		/// Calls are compiled in only when a symbol named exactly Debug is defined. Conditional
		/// symbols are case-sensitive, so a build that defines only DEBUG drops them. The profile
		/// is locked while Serialize fills header and data, which are then traced between begin and
		/// end markers.
		/// </summary>
		[Conditional("Debug")]
        private static void PrintInfo<T>(T profile) 
			where T : INMTranscoderProfile
		{
			PrintInfo(" PrintInfo<T>(T profile) where T : INMTranscoderProfile ");
			string header;
			string data;

			lock ((object)profile)
			{
                profile.Serialize(out header, out data);
				Trace.TraceInformation(
					" ++++++Begin to print Profile data : " +
					"++++++\n {0}\n\n{1}\n ------Print Profile data finished!",
					header,
					data);
			}
		}

		/// <summary>
		/// Writes a plain informational trace line; the generic overload uses it for its heading.
		/// </summary>
		private static void PrintInfo(string strObject)
		{
			Trace.TraceInformation(strObject);
		}
		#endregion

        #region ReleaseCom
        /// <summary>
        /// A null-tolerant wrapper around Marshal.ReleaseComObject. The setters use it in finally
        /// blocks for values that may never have been fetched.
        /// </summary>
        private static void ReleaseComObject(object obj)
        {
            if (obj != null)
            {
                Marshal.ReleaseComObject(obj);
            }
        }
        #endregion
    }
}
