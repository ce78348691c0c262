using System;
using System.ComponentModel;
using System.Globalization;
using System.Threading;
using System.Windows;

namespace Ellemex.Vision.CyvoTor.Localization
{
    /// <summary>
    /// Holds the current UI culture of the localization extensions and looks up their resources.
    /// </summary>
    public static class LocalizeDictionary
    {
        private static CultureInfo _culture;

        /// <summary>
        /// Raised after <see cref="Culture"/> has changed, so the extensions can refresh their targets.
        /// </summary>
        public static event Action OnCultureChanged;

        /// <summary>
        /// The culture the extensions use; the thread's UI culture until one is set. Setting it
        /// also sets the UI culture of the current thread.
        /// </summary>
        public static CultureInfo Culture
        {
            get { return _culture ?? Thread.CurrentThread.CurrentUICulture; }
            set
            {
                if (value == null || value.Equals(Culture))
                {
                    return;
                }
                _culture = value;
                Thread.CurrentThread.CurrentUICulture = value;
                Action handler = OnCultureChanged;
                if (handler != null)
                {
                    handler();
                }
            }
        }

        /// <summary>
        /// True while the code runs inside a XAML designer.
        /// </summary>
        public static bool GetIsInDesignMode()
        {
            return DesignerProperties.GetIsInDesignMode(new DependencyObject());
        }

        /// <summary>
        /// Looks up the resource for the key: texts and brushes come from the string resources
        /// (<see cref="Strings.GetString"/>), images from the assembly's Image folder as a
        /// System.Drawing.Bitmap. The string resources are one dictionary, loaded for the UI
        /// culture the application starts with.
        /// </summary>
        public static T GetLocizedObject<T>(ResType resType, string key, CultureInfo culture)
        {
            if (string.IsNullOrEmpty(key))
            {
                return default(T);
            }
            object value;
            if (resType == ResType.Image)
            {
                var info = Application.GetResourceStream(new Uri(string.Format("pack://application:,,,/CyvoTor;component/Image/{0}", key)));
                value = info == null ? null : new System.Drawing.Bitmap(info.Stream);
            }
            else
            {
                value = Strings.GetString(key);
            }
            return value is T ? (T)value : default(T);
        }
    }
}
