// Stand-in for the suite's host SDK (MediaHub.Sdk), which the first commit lacks.
// CommonSettings: the user settings that the host and the plug-ins share, kept in the user's
// application settings (Save stores them; PropertyChanged reports every change). They are the
// host's ICoreSettings, exported as such.

using System.ComponentModel.Composition;
using System.Configuration;
using Elnolin.Sdk.ViewModels;

namespace Elnolin.Sdk.Properties
{
    public sealed class CommonSettings : ApplicationSettingsBase, ICoreSettings
    {
        private static readonly CommonSettings instance = (CommonSettings)Synchronized(new CommonSettings());

        public static CommonSettings Instance
        {
            get { return instance; }
        }

        [Export(typeof(ICoreSettings))]
        public static ICoreSettings CoreSettings
        {
            get { return instance; }
        }

        /// <summary>
        /// Whether the host opens on its start page.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("True")]
        public bool ShowStartPage
        {
            get { return (bool)this["ShowStartPage"]; }
            set { this["ShowStartPage"] = value; }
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

        /// <summary>
        /// Whether files that are no longer reachable are left out of the library views.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("False")]
        public bool HideOfflineFiles
        {
            get { return (bool)this["HideOfflineFiles"]; }
            set { this["HideOfflineFiles"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("Default")]
        public Elnolin.Sdk.ViewModels.ScrollBarMode ScrollBarMode
        {
            get { return (Elnolin.Sdk.ViewModels.ScrollBarMode)this["ScrollBarMode"]; }
            set { this["ScrollBarMode"] = value; }
        }

        /// <summary>
        /// Whether the marked (flagged) collections and the music smart playlists are offered.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("True")]
        public bool IsPhotoVideoMarkedAvailable
        {
            get { return (bool)this["IsPhotoVideoMarkedAvailable"]; }
            set { this["IsPhotoVideoMarkedAvailable"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("True")]
        public bool IsMusicMarkedAvailable
        {
            get { return (bool)this["IsMusicMarkedAvailable"]; }
            set { this["IsMusicMarkedAvailable"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("True")]
        public bool IsMusicRatedAvailable
        {
            get { return (bool)this["IsMusicRatedAvailable"]; }
            set { this["IsMusicRatedAvailable"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("True")]
        public bool IsMusicRecentlyAddedAvailable
        {
            get { return (bool)this["IsMusicRecentlyAddedAvailable"]; }
            set { this["IsMusicRecentlyAddedAvailable"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("True")]
        public bool IsMusicRecentlyPlayedAvailable
        {
            get { return (bool)this["IsMusicRecentlyPlayedAvailable"]; }
            set { this["IsMusicRecentlyPlayedAvailable"] = value; }
        }

        /// <summary>
        /// The least score (0 to 1) at which the face scanner takes two faces for the same person.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("0.7")]
        public double MinMatchedScore
        {
            get { return (double)this["MinMatchedScore"]; }
            set { this["MinMatchedScore"] = value; }
        }

        /// <summary>
        /// Called when the application ends: the shared settings are stored.
        /// </summary>
        public void OnExit()
        {
            Save();
        }
    }
}
