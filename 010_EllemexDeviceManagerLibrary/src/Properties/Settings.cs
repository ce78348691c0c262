// The settings of the device manager library: where the device database and the unknown-device
// profiles are kept, the default folders on a device, the folders the device scan skips, and the
// addresses the device database updater downloads from.

namespace Ellemex.DeviceManagerLibrary.Properties
{
    internal sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase
    {
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));

        public static Settings Default
        {
            get { return defaultInstance; }
        }

        /// <summary>
        /// The folder, relative to a device volume, that music goes to when the device database names none.
        /// </summary>
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Music")]
        public string DefaultMusicFolder
        {
            get { return ((string)(this["DefaultMusicFolder"])); }
        }

        /// <summary>
        /// The folder, relative to a device volume, that videos go to when the device database names none.
        /// </summary>
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Video")]
        public string DefaultVideoFolder
        {
            get { return ((string)(this["DefaultVideoFolder"])); }
        }

        /// <summary>
        /// The folder, relative to a device volume, that pictures go to when the device database names none.
        /// </summary>
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Pictures")]
        public string DefaultPhotoFolder
        {
            get { return ((string)(this["DefaultPhotoFolder"])); }
        }

        /// <summary>
        /// The folder under the user's local application data that holds the device database and the unknown-device profiles.
        /// </summary>
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("MediaHub")]
        public string MediaHubDbFolderName
        {
            get { return ((string)(this["MediaHubDbFolderName"])); }
        }

        /// <summary>
        /// The folder of the device database: beside the application (the bundled copy) and under MediaHubDbFolderName (the working copy).
        /// </summary>
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("DeviceDB")]
        public string DeviceDbFolderName
        {
            get { return ((string)(this["DeviceDbFolderName"])); }
        }

        /// <summary>
        /// The device database file.
        /// </summary>
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("DeviceDB.db")]
        public string DeviceDbFileName
        {
            get { return ((string)(this["DeviceDbFileName"])); }
        }

        /// <summary>
        /// The version file of the device database (read by DeviceDBHelper.ReadVersionXml).
        /// </summary>
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("DeviceDBVersion.xml")]
        public string DeviceDbVersionFileName
        {
            get { return ((string)(this["DeviceDbVersionFileName"])); }
        }

        /// <summary>
        /// The downloaded device database, before it replaces DeviceDbFileName.
        /// </summary>
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("DeviceDB.new")]
        public string DeviceDbNewDbFileName
        {
            get { return ((string)(this["DeviceDbNewDbFileName"])); }
        }

        /// <summary>
        /// The downloaded version file, before it replaces DeviceDbVersionFileName.
        /// </summary>
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("DeviceDBVersion.new")]
        public string DeviceDbNewVersionFileName
        {
            get { return ((string)(this["DeviceDbNewVersionFileName"])); }
        }

        /// <summary>
        /// Where the device database updater downloads the version file from; the update server's address is not known, so it points at this machine.
        /// </summary>
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("http://127.0.0.1/devicedb/DeviceDBVersion.xml")]
        public string DeviceDbVersionAddress
        {
            get { return ((string)(this["DeviceDbVersionAddress"])); }
        }

        /// <summary>
        /// Where the device database updater downloads the database from; points at this machine, as DeviceDbVersionAddress.
        /// </summary>
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("http://127.0.0.1/devicedb/DeviceDB.db")]
        public string DeviceDbFileAddress
        {
            get { return ((string)(this["DeviceDbFileAddress"])); }
        }

        /// <summary>
        /// The XML file of the unknown-device profiles, in the MediaHubDbFolderName folder.
        /// </summary>
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("UnknownDevices.xml")]
        public string UnknownDeviceConfigFileName
        {
            get { return ((string)(this["UnknownDeviceConfigFileName"])); }
        }

        /// <summary>
        /// The folders the device scan skips: "schema[:]|dir;dir||..." (see DeviceManager.ExcludedDirectories); none by default.
        /// </summary>
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string ExcludedDirectories
        {
            get { return ((string)(this["ExcludedDirectories"])); }
        }
    }
}
