namespace MITETOR.WebCommunity.Export.Properties
{
    /// <summary>
    /// Application settings of the export dialog; the host's configuration file may override them.
    /// The address the connection check asks defaults to this machine.
    /// </summary>
    internal sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase
    {
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));

        public static Settings Default
        {
            get { return defaultInstance; }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("http://127.0.0.1/")]
        public string ConnectionCheckUrl
        {
            get { return ((string)(this["ConnectionCheckUrl"])); }
        }
    }
}
