namespace Elnolin.Plugins.Sync.Properties
{
    using System.Configuration;
    using Elnolin.Plugins.Sync.Models;

    /// <summary>
    /// The plug-in's user settings: PC sharing and the sync folder, the signed-in account, and the
    /// addresses of the account service (its REST service and the server the captcha pictures come
    /// from), which point at this machine unless set otherwise.
    /// </summary>
    public sealed partial class Settings : ApplicationSettingsBase
    {
        private static Settings defaultInstance = (Settings)Synchronized(new Settings());

        public static Settings Default
        {
            get { return defaultInstance; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("True")]
        public bool IsPCShareEnable
        {
            get { return (bool)this["IsPCShareEnable"]; }
            set { this["IsPCShareEnable"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("False")]
        public bool IsLogOn
        {
            get { return (bool)this["IsLogOn"]; }
            set { this["IsLogOn"] = value; }
        }

        [UserScopedSetting]
        public UserAccount CurrentAccount
        {
            get { return (UserAccount)this["CurrentAccount"]; }
            set { this["CurrentAccount"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string SyncFolderPath
        {
            get { return (string)this["SyncFolderPath"]; }
            set { this["SyncFolderPath"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("https://127.0.0.1")]
        public string MyEllemexRestAddress
        {
            get { return (string)this["MyEllemexRestAddress"]; }
            set { this["MyEllemexRestAddress"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("127.0.0.1")]
        public string MyEllemexServer
        {
            get { return (string)this["MyEllemexServer"]; }
            set { this["MyEllemexServer"] = value; }
        }
    }
}
