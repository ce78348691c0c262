/*
 * Typed access to the library's stored settings: each property looks its value up by name in the
 * settings base and casts it to the declared type. Default is one shared instance. Only the two
 * user-scoped settings, MaxTaskCount and LocalDirectory, have setters. The application-scoped ones
 * are read-only at run time and fall back to the value in their DefaultSettingValue attribute.
 */
namespace NetworkFileTransferLibrary.Properties {
    
    
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "10.0.0.0")]
    internal sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase {
        
        /// <summary>
        /// Synchronized wraps the instance so that threads can read and write settings through
        /// Default without their own locking.
        /// </summary>
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));
        
        /// <summary>
        /// Returns the same instance on every call; the static field is created once, when the
        /// class is first used.
        /// </summary>
        public static Settings Default {
            get {
                return defaultInstance;
            }
        }
        
        /// <summary>
        /// Default 10. The setter changes only the in-memory value unless Save is called on the
        /// instance.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("10")]
        public int MaxTaskCount {
            get {
                return ((int)(this["MaxTaskCount"]));
            }
            set {
                this["MaxTaskCount"] = value;
            }
        }
        
        /// <summary>
        /// Default 5. This setting is application-scoped, so no setter exists and the value comes
        /// from application configuration or the attribute.
        /// </summary>
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("5")]
        public int MaxThreadCountForEachTask {
            get {
                return ((int)(this["MaxThreadCountForEachTask"]));
            }
        }
        
        /// <summary>
        /// Default 100, read-only at run time.
        /// </summary>
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("100")]
        public int ConnectionLimit {
            get {
                return ((int)(this["ConnectionLimit"]));
            }
        }
        
        /// <summary>
        /// Parsed as a TimeSpan; the default is one minute.
        /// </summary>
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("00:01:00")]
        public global::System.TimeSpan RequestTimeout {
            get {
                return ((global::System.TimeSpan)(this["RequestTimeout"]));
            }
        }
        
        /// <summary>
        /// Default 5, read-only at run time.
        /// </summary>
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("5")]
        public int MaxTryConnectCount {
            get {
                return ((int)(this["MaxTryConnectCount"]));
            }
        }
        
        /// <summary>
        /// User-scoped and writable, like MaxTaskCount.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string LocalDirectory {
            get {
                return ((string)(this["LocalDirectory"]));
            }
            set {
                this["LocalDirectory"] = value;
            }
        }
        
        /// <summary>
        /// Default ".tmp", read-only at run time.
        /// </summary>
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute(".tmp")]
        public string TempFileAppendix {
            get {
                return ((string)(this["TempFileAppendix"]));
            }
        }
        
        /// <summary>
        /// Default 10485760, which is 10 × 1024 × 1024.
        /// </summary>
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("10485760")]
        public int MaxDownloadSegmentLength {
            get {
                return ((int)(this["MaxDownloadSegmentLength"]));
            }
        }
        
        /// <summary>
        /// Default 1024, read-only at run time.
        /// </summary>
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("1024")]
        public int ReadFileSize {
            get {
                return ((int)(this["ReadFileSize"]));
            }
        }
        
        /// <summary>
        /// Parsed as a TimeSpan; the default is three seconds.
        /// </summary>
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("00:00:03")]
        public global::System.TimeSpan DataStatisticInterval {
            get {
                return ((global::System.TimeSpan)(this["DataStatisticInterval"]));
            }
        }
        
        /// <summary>
        /// Default ".cfg", read-only at run time.
        /// </summary>
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute(".cfg")]
        public string ConfigFileAppendix {
            get {
                return ((string)(this["ConfigFileAppendix"]));
            }
        }
        
        /// <summary>
        /// ConfigFile writes this text when a description is set to null or empty, and reads it
        /// back as null. A real description equal to "No Content" therefore also comes back as
        /// null.
        /// </summary>
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("No Content")]
        public string DefaultDescription {
            get {
                return ((string)(this["DefaultDescription"]));
            }
        }
    }
}
