/*
 * Gates the plugin's startup on a license feature check. If the feature is available at startup,
 * startup goes straight through the base class. Otherwise the plugin listens for serial number
 * activation in the app store and retries startup then; that subscription waits until all plugins
 * have loaded and runs on the application dispatcher. When the plugin assembly is reported loaded,
 * its string table is merged into the application resources, and main-window closing is relayed to
 * a static event.
 */
using System;
using System.ComponentModel;
using System.Reflection;
using System.Windows;
using System.Windows.Threading;
using Elnolin.Sdk;
using Elnolin.Sdk.Attributes;
using Elnolin.Sdk.Helper;
using Elnolin.Sdk.ViewModels;
using Ellemex.License;

namespace Elnolin.Plugins.DataBurning.Plugin
{
    [ExportPlugin(12000)]
    public class EntryPoint : EntryPointBase
    {
        // ReSharper disable MemberCanBePrivate.Global
        public const string StringTableUri =
            "pack://application:,,,/DataBurning;Component/Resources/DataBurningStrings.xaml";
        // ReSharper restore MemberCanBePrivate.Global

        private const LicenseLimitationId DataBurningFeature = (LicenseLimitationId)421;

        /// <summary>
        /// Static, so code can observe main-window closing without a reference to this instance;
        /// handlers get the same CancelEventArgs passed to OnMainWindowClosing.
        /// </summary>
        public static event EventHandler<CancelEventArgs> MainWindowClosing;

        public EntryPoint()
            : base("DataBurning.dll")
        {
        }

        protected override void OnPluginAssemblyLoaded(Assembly pluginAssembly)
        {
            //
            //  Registering the string table used in the plugin
            //
            var resources = new ResourceDictionary();
            resources.Source = new Uri(StringTableUri, UriKind.RelativeOrAbsolute);

            // Merging into the application-wide resources lets any window resolve the plugin's
            // strings.
            Application.Current.Resources.MergedDictionaries.Add(resources);
        }

        public override void OnStartup(Dispatcher uiDispatcher)
        {

            // When unlicensed, base startup is skipped here and is retried only from the
            // activation handler.
            if (IsLicensed)
            {
                base.OnStartup(uiDispatcher);
            }
            else
            {
                IAppPluginsLoading pluginLoader = CompositionHelper.Default.Container.GetExportedValueOrDefault<IAppPluginsLoading>();
                if (pluginLoader != null)
                {
                    // Both branches make the same subscription, so it happens whether plugin
                    // loading finished before or after this call.
                    if (pluginLoader.IsPluginsLoadingCompleted)
                    {
                        // BeginInvoke queues the store lookup on the UI thread instead of running
                        // it inline.
                        Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                        {
                            IAppStore appStore = CompositionHelper.Default.Container.GetExportedValueOrDefault<IAppStore>();
                            if (appStore != null)
                            {
                                appStore.SerialNumberActivated += appStore_SerialNumberActivated;
                            }
                        }));
                    }
                    else
                    {
                        pluginLoader.PluginsLoadingCompleted += (sender, e) =>      //get noticed as soon as all plugins are loaded
                        {
                            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                            {
                                IAppStore appStore = CompositionHelper.Default.Container.GetExportedValueOrDefault<IAppStore>();
                                if (appStore != null)
                                {
                                    appStore.SerialNumberActivated += appStore_SerialNumberActivated;
                                }
                            }));
                        };
                    }

                }
            }

        }

        void appStore_SerialNumberActivated(object sender, ActivationEventArgs e)
        {
            // The IsPluginAssemblyLoaded check keeps a repeated activation from starting the
            // plugin twice, and an activation that leaves this feature unavailable is ignored.
            if (IsLicensed && !IsPluginAssemblyLoaded)
            {
                base.OnStartup(Application.Current.Dispatcher);
            }
        }

        public override void OnMainWindowClosing(CancelEventArgs e)
        {
            ReportEvent(MainWindowClosing, e);
        }

        private static bool IsLicensed
        {
            // Checked on every access, so it sees an activation made after startup.
            get { return LicenseHelper.IsFeatureAvailable(DataBurningFeature); }
        }
    }
}
