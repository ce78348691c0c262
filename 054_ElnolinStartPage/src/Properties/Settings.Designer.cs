namespace Elnolin.StartPage.Properties {
    
    
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "10.0.0.0")]
    internal sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase {
        
        /// <summary>
        /// The name under which PropertyChanged reports ShowFacesOnStartPage.
        /// </summary>
        public const string ShowFacesOnStartPagePropertyName = "ShowFacesOnStartPage";
        
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));
        
        public static Settings Default {
            get {
                return defaultInstance;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool ShowFacesOnStartPage {
            get {
                return ((bool)(this["ShowFacesOnStartPage"]));
            }
            set {
                this["ShowFacesOnStartPage"] = value;
            }
        }
        
        /// <summary>
        /// Where the start page posts its topic and gets the update of its cached site from;
        /// points at this machine.
        /// </summary>
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("http://127.0.0.1/startpage/")]
        public string HomePageUrl {
            get {
                return ((string)(this["HomePageUrl"]));
            }
        }
    }
}
