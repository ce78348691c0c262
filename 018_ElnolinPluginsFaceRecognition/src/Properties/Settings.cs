/*
 * Exposes the plug-in's settings through the one instance Default, reading each value by name
 * through the ApplicationSettingsBase indexer and unboxing it to the property's type. Properties
 * with a setter are user-scoped and can change at run time, while the others are
 * application-scoped and read-only here. A changed user value lives only in memory until Save is
 * called on the instance.
 */
namespace Elnolin.Plugins.FaceRecognition.Properties {

    /// <summary>
    /// The plug-in's settings: user-scoped ones are saved per user, application-scoped ones come
    /// from the configuration file (defaults below).
    /// </summary>
    internal sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase {

        /// <summary>
        /// Created once when the type initializes and wrapped by Synchronized, so access from
        /// several threads is serialized and every read of Default returns this same object.
        /// </summary>
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));

        public static Settings Default {
            get {
                return defaultInstance;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool IsDisableAutoDetection {
            get {
                // The key must equal the property name, because the indexer finds the setting by
                // that name. The default text "False" is converted to bool when the setting is
                // loaded, so the unboxing cast holds.
                return ((bool)(this["IsDisableAutoDetection"]));
            }
            set {
                this["IsDisableAutoDetection"] = value;
            }
        }

        /// <summary>
        /// Application-scoped values come from the configuration file, or from the default shown
        /// when the file gives none; there is no setter to change them.
        /// </summary>
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("10")]
        public double MinEyeDistance {
            get {
                return ((double)(this["MinEyeDistance"]));
            }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("500")]
        public double MaxEyeDistance {
            get {
                return ((double)(this["MaxEyeDistance"]));
            }
        }

        /// <summary>
        /// A double, so the delay may be given in fractional seconds.
        /// </summary>
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("60")]
        public double DelaySecondsForCutDownCache {
            get {
                return ((double)(this["DelaySecondsForCutDownCache"]));
            }
        }

        /// <summary>
        /// A percent in the form CutDownThumbnailCache takes. That method clamps it to 0..100, and
        /// at 20 it keeps the newest 10 of 50 loaded images.
        /// </summary>
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("20")]
        public int ReservedPercentForCutDown {
            get {
                return ((int)(this["ReservedPercentForCutDown"]));
            }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("1")]
        public double ThumbnailSizeFactor {
            get {
                return ((double)(this["ThumbnailSizeFactor"]));
            }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("1")]
        public double ThumbnailHeightToWidthFactor {
            get {
                return ((double)(this["ThumbnailHeightToWidthFactor"]));
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool StartPage_IsDisplayUnnamePerson {
            get {
                return ((bool)(this["StartPage_IsDisplayUnnamePerson"]));
            }
            set {
                this["StartPage_IsDisplayUnnamePerson"] = value;
            }
        }

        /// <summary>
        /// The key is a long like PersonInformation.PersonKey, and the index below is an int; both
        /// read -1 until a value is set.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("-1")]
        public long StartPage_CurrentPersonKey {
            get {
                return ((long)(this["StartPage_CurrentPersonKey"]));
            }
            set {
                this["StartPage_CurrentPersonKey"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("-1")]
        public int StartPage_CurrentPersonIndex {
            get {
                return ((int)(this["StartPage_CurrentPersonIndex"]));
            }
            set {
                this["StartPage_CurrentPersonIndex"] = value;
            }
        }
    }
}
