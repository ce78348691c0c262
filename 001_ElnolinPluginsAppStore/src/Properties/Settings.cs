namespace Elnolin.Plugins.AppStore.Properties
{
    /// <summary>
    /// Application settings of the store plug-in; the host's configuration file may override them.
    /// The store home page defaults to this machine.
    /// </summary>
    internal sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase
    {
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));

        public static Settings Default
        {
            get { return defaultInstance; }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("http://127.0.0.1/appstore/")]
        public string EllemexAppStoreHomePageUrl
        {
            get { return ((string)(this["EllemexAppStoreHomePageUrl"])); }
        }
    }
}
