// Stand-in for the suite's host SDK (MediaHub.Sdk), which the first commit lacks.
// CommonSettings: the user settings that the host and the plug-ins share, kept in the user's
// application settings (Save stores them; PropertyChanged reports every change).

using System.Configuration;

namespace Elnolin.Sdk.Properties
{
    public sealed class CommonSettings : ApplicationSettingsBase
    {
        private static readonly CommonSettings instance = (CommonSettings)Synchronized(new CommonSettings());

        public static CommonSettings Instance
        {
            get { return instance; }
        }

        /// <summary>
        /// Whether the iTunes and Windows Media Player playlists are shown ("link to iTunes and
        /// WMP"); on by default.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("True")]
        public bool AreExternalPlaylistsVisible
        {
            get { return (bool)this["AreExternalPlaylistsVisible"]; }
            set { this["AreExternalPlaylistsVisible"] = value; }
        }

        /// <summary>
        /// How many device files one transaction of the device thumbnail extraction takes.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("20")]
        public int DeviceChunkSize
        {
            get { return (int)this["DeviceChunkSize"]; }
            set { this["DeviceChunkSize"] = value; }
        }
    }
}
