using System;
using System.Windows;

namespace Ellemex.Framework.Wpf.UI
{
    /// <summary>
    /// Holds the <see cref="ResourceDictionary"/> of this library for the application global <see cref="ResourceDictionary"/>.
    /// </summary>
    /// <remarks>
    /// Accessing the <see cref="WpfUIGlobalDictionaryHook"/> class triggers the static construction of the
    /// class, which then loads our string resources into the <see cref="ResourceDictionary"/>.
    /// </remarks>
    internal static class WpfUIGlobalDictionaryHook
    {
        static WpfUIGlobalDictionaryHook()
        {
            // The dictionary is created before the merge attempt so Dictionary is never null, even
            // when the string resources cannot be loaded.
            globalResourceDictionary = new ResourceDictionary();
            try
            {
                // A missing or unloadable pack resource is swallowed; callers then get an empty
                // dictionary and unresolved string keys rather than a failed type initializer.
                globalResourceDictionary.MergedDictionaries.Add(
                    new ResourceDictionary { Source = new Uri("pack://application:,,,/Elterix.Wpf.UI;Component/Strings_WpfUI.xaml") });
            }
            catch (ArgumentException)
            {
                // No action.
            }
            catch (InvalidOperationException)
            {
                // No action.
            }
        }

        /// <summary>
        /// Access the <see cref="ResourceDictionary"/>.
        /// </summary>
        public static ResourceDictionary Dictionary => globalResourceDictionary;

        /// <summary>A <see cref="ResourceDictionary"/> instance.</summary>
        private static ResourceDictionary globalResourceDictionary;
    }
}
