using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Ellemex.Recode.CommonContracts;
using Ellemex.Recode.CommonContracts.Encoding;
using Ellemex.Recode.Helper.SubOptions;
using Ellemex.Recode.JobManager;
using Ellemex.Recode.Properties;
using Ellemex.Recode.ViewModels;

namespace Ellemex.Recode.Helper
{
    /// <summary>
    /// Contains media type specific logic for the device selection
    /// </summary>
    public static class RecodeDeviceSelector
    {
        /// <summary>
        /// Create new list of devices that support MediaType
        /// </summary>
        /// <param name="mediaType"></param>
        /// <returns></returns>
        public static ObservableCollection<RecodeDevice> CreateDeviceListForMediaType(MediaSourceType mediaType,RecodeJobManager jobManager)
        {
            // Prepare information about default devices an profiles and fill list of user selectable devices

            return DeviceHelper.SelectableDevices(jobManager, mediaType, true);
        }

        /// <summary>
        /// Create new instance for an media specific IStorableInstance. These instances are stored in options file
        /// </summary>
        /// <param name="mediaType"></param>
        /// <returns></returns>
        public static IStorableJobOptions GetOptionsInstance(MediaSourceType mediaType)
        {
            // Blu-ray discs and Blu-ray files share one options object, so their last selections
            // overwrite each other.
            switch (mediaType)
            {
                case MediaSourceType.DVD:
                    return Settings.Default.Options.DiscRipping;
                case MediaSourceType.VideoFile:
                    return Settings.Default.Options.Transcoding;
                case MediaSourceType.BD:
                case MediaSourceType.BD_AVCHD:
                    return Settings.Default.Options.BD;
                case MediaSourceType.AudioFile:
                    return Settings.Default.Options.Audio;
            }

            // Any other media type has no stored options, and callers must handle null.
            return null;
        }

        /// <summary>
        /// Get default device for specified media type
        /// </summary>
        /// <param name="jobManager"></param>
        /// <param name="mediaType"></param>
        /// <returns></returns>
        public static RecodeDevice GetDefaultDevice(this RecodeJobManager jobManager, MediaSourceType mediaType)
        {
            if (jobManager==null)
                return null;

            var options = GetOptionsInstance(mediaType); // Get the options object to get current settings (that will be updated later)

            // The name is looked up before the device list is built; an empty name skips the name
            // match.
            string DeviceName = options != null ? options.LastSelectedDeviceName : String.Empty;

            // Fill list of devices according to their media types
            ObservableCollection<RecodeDevice> deviceListForMediaType = CreateDeviceListForMediaType(mediaType,jobManager);

            RecodeDevice device = null;
            //Select last device selected if it still exists

            if (!string.IsNullOrEmpty(DeviceName))
            {
                // Matches by display name, so a renamed device falls through to the default-GUID
                // match.
                device = deviceListForMediaType.Where(o => o.Name == DeviceName).FirstOrDefault();
            }
            // then device default device for this type
            // this should be the same as last selected but theoreticaly it can be changed outside recode so the last device used doesn't have to be default!
            if (device == null && options!=null) 
            {
                // Runs only when the name match fails; the default can differ from the last
                // selection if it was changed outside this program.
                device = deviceListForMediaType.Where(o => o.GUID == options.DefaultDeviceGUID).FirstOrDefault();
            }
            // if there is still no device, select first device available
            if (device == null)
            {
                // Returns null when no device supports the media type.
                device = deviceListForMediaType.FirstOrDefault();
            }

            return device;
        }

        /// <summary>
        /// Get pre-selected Profile GUID for specified media type
        /// </summary>
        /// <param name="mediaType"></param>
        /// <returns></returns>
        public static string GetPreselectedProfileGUID(MediaSourceType mediaType)
        {
            var options = GetOptionsInstance(mediaType);

            if (options == null)
                return string.Empty;

            // May be null if nothing was stored yet, unlike the empty string returned for an
            // unknown media type.
            return options.LastSelectedProfileGUID;
        }

        /// <summary>
        /// Set pre-selected Profile GUID for specified media type
        /// </summary>
        /// <param name="mediaType"></param>
        /// <param name="profileGUID"></param>
        public static void SetPreselectedProfileGUID(MediaSourceType mediaType, string profileGUID)
        {
            var options = GetOptionsInstance(mediaType);

            if (options != null)
                options.LastSelectedProfileGUID = profileGUID;
        }

        /// <summary>
        /// Get ProfilePresenter by GUID
        /// </summary>
        /// <param name="objects"></param>
        /// <param name="guid"></param>
        /// <returns></returns>
        public static ProfilePresenter GetProfilePresenterByGUID(IEnumerable<ProfilePresenter> objects, string guid)
        {
            // An empty or null GUID returns null without enumerating the objects.
            if (!string.IsNullOrEmpty(guid))
                return objects.Where(item => item.ProfileInfo.GUID == guid).FirstOrDefault();

            return null;
        }

    }

    public class WindowPos
    {
        public System.Drawing.Point TopLeft { get; set; }

        public System.Drawing.Point BottomRight { get; set; }

        public int ShowMode { get; set; }

        public System.Drawing.Rectangle StartupRect
        {
            get
            {
                // Both corners are treated as inclusive, so width and height are the difference
                // plus 1; for example (10,10)-(109,59) gives 100x50.
                return new System.Drawing.Rectangle(TopLeft.X, TopLeft.Y, BottomRight.X - TopLeft.X + 1, BottomRight.Y - TopLeft.Y + 1);
            }
        }

        public WindowPos()
        {
            TopLeft = new System.Drawing.Point(0, 0);
            BottomRight = new System.Drawing.Point(0, 0);
            ShowMode = 1; //SW_NORMAL
        }

        /// <summary>
        /// Reads the normal (restored) placement, so a maximized window still stores its restored
        /// size.
        /// </summary>
        public void SafeWindowPos()
        {
            IntPtr hWnd = System.Diagnostics.Process.GetCurrentProcess().MainWindowHandle;
            // Get the current state of that window.
            Ellemex.Recode.Utilities.NativeMethods.WINDOWPLACEMENT currentPlacement = Ellemex.Recode.Utilities.NativeMethods.WINDOWPLACEMENT.Default;
            // If the placement call fails, the previously stored values are kept.
            if (Ellemex.Recode.Utilities.NativeMethods.GetWindowPlacement(hWnd, ref currentPlacement))
            {
                // Window size before it was maximized
                TopLeft = new System.Drawing.Point(currentPlacement.NormalPosition.Left, currentPlacement.NormalPosition.Top);
                BottomRight = new System.Drawing.Point(currentPlacement.NormalPosition.Right, currentPlacement.NormalPosition.Bottom);

                // A minimized window (SW_SHOWMINIMIZED = 2 or SW_MINIMIZE = 6) is stored as SW_NORMAL
                ShowMode = currentPlacement.ShowCmd != 2 && currentPlacement.ShowCmd != 6 ? (int)currentPlacement.ShowCmd : 1;//SW_NORMAL
            }
        }
    }
}
