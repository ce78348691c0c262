/*
 * Extension methods on OpticalDevice: one ejects a drive by starting an eject action on a new burn
 * context, the other builds a short debug string from a caller's name and the drive's disc state.
 * Both throw ArgumentNullException for a null device.
 */
namespace Elnolin.Plugins.DiscCopy.ViewModels
{
    using System;

    using Ellemex.Framework.Burn.ViewModel;

    using Elnolin.Sdk.Burning;

    public static class BurnViewModelExtensions
    {
        /// <summary>
        /// Ejects the specified device.
        /// </summary>
        /// <param name="device">The device.</param>
        public static void Eject(this OpticalDevice device)
        {
            if (device == null)
            {
                throw new ArgumentNullException("device");
            }

            // A new context is built on every call, with this device set as its target before the
            // eject action is started.
            var burnContext = new BurnContext(BurnApi.Model) { TargetDevice = device };
            burnContext.Actions.Eject.Start();
        }

        /// <summary>
        /// Converts to debug info.
        /// </summary>
        /// <param name="device">The device.</param>
        /// <param name="name">The name.</param>
        /// <returns>The name followed by what is known of the disc in the device.</returns>
        public static string ToDebugInfo(this OpticalDevice device, string name)
        {
            if (device == null)
            {
                throw new ArgumentNullException("device");
            }

            var deviceName = name;

            if (device.IsImageRecorder)
            {
                // The suffix is appended with no separator, so a name of "Src" gives "SrcImage
                // disc".
                deviceName += "Image disc";
                return deviceName;
            }

            if (device.DiscRecognitionStatus == DiscRecognitionStatus.Analyzing)
            {
                deviceName += "Analyzing...";
                return deviceName;
            }

            if (DiscRecognitionStatus.DiscInDrive == device.DiscRecognitionStatus)
            {
                var opticalMedia = device.CurrentDiscInDrive;
                if (opticalMedia != null)
                {
                    deviceName += opticalMedia.CurrentMediaType.ToString();
                    // A disc reads as empty only with neither sessions nor tracks; 0 sessions and
                    // 2 tracks gives " Non empty".
                    deviceName += opticalMedia.Sessions.Count == 0 && opticalMedia.Tracks.Count == 0 ? " Empty" : " Non empty";
                }
            }

            // With no disc or no media object, only the name comes back.
            return deviceName;
        }
    }
}
