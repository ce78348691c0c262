/*
 * Merges the plugin's string table and styles into the application-wide resources once the plugin
 * assembly loads, and runs the base startup only when a local license check allows the store to be
 * shown.
 */
using System;
using System.Windows.Threading;
using System.Diagnostics;

using Elnolin.Sdk.Helper;
using Elnolin.Sdk.Attributes;
using Ellemex.License;
using System.Windows;
using System.Security;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace Elnolin.Plugins.AppStore.Plugin
{
    [ExportPlugin(15001d)]
    public class EntryPoint : EntryPointBase
    {

        public const string StringTableUri = "pack://application:,,,/AppStore;Component/Resources/AppStoreStrings.xaml";
        public const string AppStoreStylesUri = "pack://application:,,,/AppStore;Component/Resources/Styles.xaml";
        public EntryPoint()
            : base("AppStore.dll")
        {
        }

        protected override void OnPluginAssemblyLoaded(System.Reflection.Assembly pluginAssembly)
        {
            ResourceDictionary snippet = new ResourceDictionary() { Source = new Uri(StringTableUri, UriKind.RelativeOrAbsolute) };
            ResourceDictionary commonStylesResourceDictionary = new ResourceDictionary() { Source = new Uri(AppStoreStylesUri, UriKind.RelativeOrAbsolute) };
            // Flags a string table that loaded with no entries.
            System.Diagnostics.Trace.Assert(snippet.Count > 0, "App Store plugin string table not loaded.");
            // The styles dictionary is added after the strings, so on a duplicate key the styles
            // entry takes precedence in the merged lookup.
            System.Windows.Application.Current.Resources.MergedDictionaries.Add(snippet);
            System.Windows.Application.Current.Resources.MergedDictionaries.Add(commonStylesResourceDictionary);
        }

        public override void OnStartup(Dispatcher uiDispatcher)
        {
            // When unlicensed, the base startup is skipped entirely and the plugin does nothing at
            // startup.
            if (IsLicensed)
            {
                base.OnStartup(uiDispatcher);
            }
        }

        #region License

        private static Boolean IsLicensed
        {
            // Re-evaluated on every access; nothing is cached.
            get { return LicenseHelper.GetLimitation(LicenseLimitationId.ShowElnolinAppstore, GetLimitation_Flag.Local); }
        }
        #endregion

    }
}
