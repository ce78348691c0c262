/*
 * Holds the settings objects kept under Settings.Default.Options: output, temp and burn-log
 * folders, CPU priority and affinity, view toggles, the per-media-type memory of the last device
 * and profile, and the default options page. Each class sets its defaults in its constructor, so a
 * new object is usable before any stored values are loaded. ApplyCPUPerformanceValues reads the
 * performance settings from Settings.Default.Options and applies them to the current process.
 * DefaultDeviceProfileManager flattens each device's chosen profile into "GUID - profileGUID"
 * strings for storage, and later writes those strings back onto a device list.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.IO;
using Ellemex.Recode.CommonContracts;
using Ellemex.Recode.CommonContracts.Encoding;
using Ellemex.Recode.JobManager;
using Ellemex.Recode.Resources;
using Ellemex.Recode.Properties;
using Ellemex.Recode.Utilities;
using Ellemex.Recode.ViewModels;

namespace Ellemex.Recode.Helper.SubOptions
{
    #region

    /// <summary>
    /// Every folder setter passes the value through PathIsValid, which accepts any string, and
    /// stores it after DefaultPaths.AddTrailingSlash.
    /// </summary>
    public class RecodeOptionsPathes
    {
        private string _tempPath;
        private string _outputPath;
        private string _burnLogFilePath;

        public RecodeOptionsPathes()
        {
            // Path.GetTempPath already ends with a separator, so plain concatenation forms a
            // subfolder, and the setter then adds the trailing separator.
            TempPath = Path.GetTempPath() + "Ellemex Recode";
            BurnLogFilePath = Environment.GetFolderPath(Environment.SpecialFolder.Personal);

            OutputPath = DefaultPaths.UserOutputPath();
        }

        public string TempPath
        {
            get { return _tempPath; }
            set
            {
                if (PathIsValid(value)) _tempPath = DefaultPaths.AddTrailingSlash(value);
            }
        }

        public string BurnLogFilePath
        {
            get { return _burnLogFilePath; }
            set
            {
                if (PathIsValid(value)) _burnLogFilePath = DefaultPaths.AddTrailingSlash(value);
            }
        }

        public string OutputPath
        {
            get { return _outputPath; }
            set {if (PathIsValid(value)) _outputPath = DefaultPaths.AddTrailingSlash(value); }
        }

        /// <summary>
        /// Accepts any value, including null and empty, so the setters above never reject an
        /// assignment.
        /// </summary>
        public static bool PathIsValid(string newPath)
        {
            return true;
        }
    }

    public class RecodeOptionsPerformance
    {
        public RecodeOptionsPerformance()
        {
            CPUPriority = CPUPriorityOption.Normal;
        }

        public CPUPriorityOption CPUPriority { get; set; }

        /// <summary>
        /// Defaults to MaxAffinityMask, which covers all processors; the setter stores any value
        /// unchecked, and ApplyCPUPerformanceValues trims it when applying it.
        /// </summary>
        public long ProcessorAffinityMask
        {
            get
            {
                return _affinitMask;
            }
            set
            {
                _affinitMask = value;
            }
        }


        /// <summary>
        /// Applies the saved performance options to the running process; when
        /// Settings.Default.Options is null it does nothing.
        /// </summary>
        public static void ApplyCPUPerformanceValues()
        {
            if (Settings.Default.Options != null)
            {
                // A mask of zero or below leaves affinity unchanged; otherwise bits for processors
                // that do not exist are masked off, e.g. 0x3F on 4 processors gives 63 & 15 = 15.
                if (Settings.Default.Options.PerformanceOptions.ProcessorAffinityMask > 0)
                    Process.GetCurrentProcess().ProcessorAffinity = (IntPtr)(Settings.Default.Options.PerformanceOptions.ProcessorAffinityMask & MaxAffinityMask);
                switch (Settings.Default.Options.PerformanceOptions.CPUPriority)
                {
                    case CPUPriorityOption.AboveNormal:
                        Process.GetCurrentProcess().PriorityClass = ProcessPriorityClass.AboveNormal;
                        break;
                    case CPUPriorityOption.Normal:
                        Process.GetCurrentProcess().PriorityClass = ProcessPriorityClass.Normal;
                        break;
                    case CPUPriorityOption.BelowNormal:
                        Process.GetCurrentProcess().PriorityClass = ProcessPriorityClass.BelowNormal;
                        break;
                    case CPUPriorityOption.High:
                        Process.GetCurrentProcess().PriorityClass = ProcessPriorityClass.High;
                        break;
                    // The Low option maps to the Idle priority class; a value outside these five
                    // cases leaves the priority unchanged.
                    case CPUPriorityOption.Low:
                        Process.GetCurrentProcess().PriorityClass = ProcessPriorityClass.Idle;
                        break;
                }
            }
        }

        /// <summary>
        /// One bit per logical processor: with 8 processors, (1 &lt;&lt; 8) - 1 = 255, binary
        /// 11111111.
        /// </summary>
        public static long MaxAffinityMask { get { return (1 << Environment.ProcessorCount) - 1; } }

        private long _affinitMask = MaxAffinityMask;
    }

    public class RecodeOptionsViewPrefs
    {
        public RecodeOptionsViewPrefs()
        {
            EditProfileAdvancedVideoSettingsExpanded = true;
            SourceInfoExpanded = false;
            DisablePreviewChecked = false;
        }

        public bool SourceInfoExpanded { get; set; }

        public bool EditProfileAdvancedVideoSettingsExpanded { get; set; }

        public bool DisablePreviewChecked { get; set; }
    }

    /// <summary>
    /// Per-media-type memory used by device selection, which tries LastSelectedDeviceName first and
    /// falls back to DefaultDeviceGUID when no device with that name remains.
    /// </summary>
    public class RecodeBaseJobTypeOptions : IStorableJobOptions
    {
        public RecodeBaseJobTypeOptions()
        {
        }

        public string LastImportFolder { get; set; }
        public string LastSelectedDeviceName { get; set; }

        public string LastSelectedProfileGUID { get; set; }

        public string DefaultDeviceGUID { get; set; }
    }

    /// <summary>
    /// Adds disc-ripping choices with defaults of main movie, burn to disc, maximum speed and an
    /// empty recorder name.
    /// </summary>
    public class RecodeOptionsDiscRipping : RecodeBaseJobTypeOptions
    {
        public RecodeOptionsDiscRipping()
        {
            LastSelectedRippingMode = RippingMode.MainMovie;
            LastSelectedTargetType = TargetType.BurnToDisc;
            LastSelectedBurnSpeed = BurnSpeed.Maximum;
            LastSelectedRecorder = "";
        }

        public string LastSelectedRecorder { get; set; }
        public RippingMode LastSelectedRippingMode { get; set; }
        public TargetType LastSelectedTargetType { get; set; }
        public BurnSpeed LastSelectedBurnSpeed { get; set; }
    }

    public class RecodeOptionsMisc
    {
        public RecodeOptionsMisc()
        {
            DefOptionsPage = OptionsPage.General;
        }

        public OptionsPage DefOptionsPage { get; set; }
    }

    public class DefaultDeviceProfileManager
    {
        public List<string> DeviceAndProfileList { get; set; }

        public DefaultDeviceProfileManager()
        {
            DeviceAndProfileList = new List<string>();
        }

        /// <summary>
        /// Rebuilds the list from scratch, so a null collection leaves it empty; devices lacking
        /// either GUID are skipped. Example: GUID "A1" with profile "P9" is stored as "A1 - P9".
        /// </summary>
        public void RememberArraySettings(ObservableCollection<RecodeDevice> devices)
        {
            DeviceAndProfileList.Clear();
            if (devices != null)
                foreach (RecodeDevice device in devices)
                {
                    if (!string.IsNullOrEmpty(device.GUID) && !string.IsNullOrEmpty(device.UserSelectedProfileGUID))
                    {
                        DeviceAndProfileList.Add(device.GUID + " - " + device.UserSelectedProfileGUID);
                    }
                }
        }

        /// <summary>
        /// Reverses RememberArraySettings: for each device the first entry starting with its GUID
        /// wins, and a device with no matching entry keeps its current profile.
        /// </summary>
        public void InitializeDeviceArray(ObservableCollection<RecodeDevice> devices)
        {
            if (devices != null)
                foreach (RecodeDevice device in devices)
                {
                    foreach (string item in DeviceAndProfileList)
                    {
                        // Compares only the prefix of the entry that matches the length of the
                        // device GUID.
                        if (device.GUID == item.Substring(0, device.GUID.Length))
                        {
                            // Skips the three-character " - " separator; for "A1 - P9", 2 + 3 = 5
                            // and Substring(5) gives "P9". An entry with nothing after the
                            // separator leaves the profile unchanged.
                            if (item.Length > (device.GUID.Length + 3))
                                device.UserSelectedProfileGUID = item.Substring(device.GUID.Length + 3);
                            break;
                        }
                    }
                }
        }
    }
    #endregion
}
