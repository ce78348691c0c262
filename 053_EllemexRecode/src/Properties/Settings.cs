using System.Configuration;
using Ellemex.Recode.Helper;

namespace Ellemex.Recode.Properties
{
    /// <summary>
    /// The user settings of Recode (the options and the version they were written by), kept in the
    /// user's user.config.
    /// </summary>
    public sealed class Settings : ApplicationSettingsBase
    {
        private static readonly Settings defaultInstance = (Settings)Synchronized(new Settings());

        public static Settings Default
        {
            get { return defaultInstance; }
        }

        /// <summary>
        /// All options; a new set of defaults when none was saved.
        /// </summary>
        [UserScopedSetting]
        public RecodeOptions Options
        {
            get
            {
                var options = (RecodeOptions)this["Options"];
                if (options == null)
                {
                    options = new RecodeOptions();
                    this["Options"] = options;
                }
                return options;
            }
            set { this["Options"] = value; }
        }

        /// <summary>
        /// The file version of Recode that wrote the settings.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string CurrentVersion
        {
            get { return (string)this["CurrentVersion"]; }
            set { this["CurrentVersion"] = value; }
        }
    }
}
