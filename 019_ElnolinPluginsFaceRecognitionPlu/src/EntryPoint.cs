/*
 * Registers a plugin that merges its string and style resource dictionaries into the application's
 * resources once its assembly loads, and starts it only when the license check passes. If the
 * check fails at startup, it queues work on the UI dispatcher that subscribes to the app store's
 * serial-number activation event. The handler for that event runs the deferred base startup once
 * the check passes. On shutdown it reports the static AppShutdown event.
 */
using System;
using System.Diagnostics;
using System.Windows;
using System.Windows.Threading;
using Ellemex.License;
using Elnolin.Sdk;
using Elnolin.Sdk.Attributes;
using Elnolin.Sdk.Helper;
using Elnolin.Sdk.ViewModels;

namespace Elnolin.Plugins.FaceRecognition.Plugin
{
    [ExportPlugin(15000d)]
    public class EntryPoint : EntryPointBase
    {
        public const string StringTableUri = @"pack://application:,,,/FaceRecognition;Component/Resources/FaceRecognitionPluginStrings.xaml";
        public const string FacesStylesUri = @"pack://application:,,,/FaceRecognition;Component/Resources/Styles.xaml";
        
        public static event EventHandler<EventArgs> AppShutdown;

        public EntryPoint() 
            : base(@"FaceRecognition.dll")
        {
        }

        protected override void OnPluginAssemblyLoaded(
            System.Reflection.Assembly pluginAssembly)
        {
            base.OnPluginAssemblyLoaded(pluginAssembly);

            var strings = new ResourceDictionary {Source = new Uri(StringTableUri, UriKind.RelativeOrAbsolute)};
            var styles = new ResourceDictionary { Source = new Uri(FacesStylesUri, UriKind.RelativeOrAbsolute) };
            
            // Only the string table is checked; a style dictionary with no entries is merged
            // without any assertion.
            Trace.Assert(strings.Count > 0,
                "Face recognition plugin string table not loaded.");

            // Once merged, keys from both dictionaries resolve through the application's
            // resources.
            Application.Current.Resources.MergedDictionaries.Add(strings);
            Application.Current.Resources.MergedDictionaries.Add(styles);
        }
        
        public override void OnStartup(
            Dispatcher uiDispatcher)
        {
            if (PluginLicenseEnabled)
            {
                base.OnStartup(uiDispatcher);
            }
            else
            {
                // If no IAppStore export is found, no handler is attached, and the plugin does not
                // start for the rest of the session.
                System.Windows.Application.Current.Dispatcher.BeginInvoke(
                    new Action(() =>
                                   {
                                       var store =
                                           CompositionHelper.Default.Container.GetExportedValueOrDefault
                                               <IAppStore>();
                                       if (store != null)
                                           store.SerialNumberActivated += IAppStore_SerialNumberActivated;
                                   }));
            }
        }

        public override void OnShutdown()
        {
            ReportEvent(AppShutdown, EventArgs.Empty);
        }

        private void IAppStore_SerialNumberActivated(object sender, ActivationEventArgs e)
        {
            // The loaded-assembly check keeps a repeated activation event from running base
            // startup a second time.
            if (PluginLicenseEnabled && !base.IsPluginAssemblyLoaded)
            {
                base.OnStartup(System.Windows.Application.Current.Dispatcher);
            }
        }

        private static bool PluginLicenseEnabled
        {
            get
            {
                var isLicensed = false;
                // The initial false is overwritten right away, so only the two helper results
                // decide the outcome.
                isLicensed = LicenseHelper.GetLimitation(LicenseLimitationId.CentralMonitoring_Plugins,
                    GetLimitation_Flag.PluginLicenseMask);
                // Returns true if either helper call returns true.
                return isLicensed ||
                    LicenseHelper.IsTrialPluginExpired(LicenseLimitationId.CentralMonitoring_Plugins);
            }
        }
    }
}
