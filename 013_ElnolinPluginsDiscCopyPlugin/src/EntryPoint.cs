/*
 * Registers the DiscCopy plugin with the host, passing "DiscCopy.dll" to the base, and merges its
 * string resources once that assembly loads. Startup goes through the base only when the
 * FULL_DISC_COPY feature is licensed. Otherwise it subscribes to the app store's serial-number
 * activation, first waiting for plugin loading to complete if needed, and retries startup from
 * that handler. Shutdown and main-window closing are relayed to static events.
 */
#define CODE_ANALYSIS

namespace Elnolin.Plugins.DiscCopy.Plugin
{
#region << Using >>

using System;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Threading;
using Ellemex.License;
using Elnolin.Sdk;
using Elnolin.Sdk.Attributes;
using Elnolin.Sdk.Helper;
using Elnolin.Sdk.ViewModels;
using System.Reflection;
using System.ComponentModel;

#endregion

    /// <summary>
    /// ExportPlugin Attribute
    /// </summary>
    [ExportPlugin(12000)]
    public class EntryPoint : EntryPointBase
    { 
        /// <summary>
        /// Pack URI into the DiscCopy assembly's resources, so it can resolve only after that
        /// assembly is loaded, which is why it is used in OnPluginAssemblyLoaded.
        /// </summary>
        public const string StringTableUri = "pack://application:,,,/DiscCopy;Component/Resources/DiscCopyStrings.xaml";

        public EntryPoint()
            : base("DiscCopy.dll")
        {
        }

        protected override void OnPluginAssemblyLoaded(Assembly pluginAssembly)
        {
            base.OnPluginAssemblyLoaded(pluginAssembly);
            ResourceDictionary rd = new ResourceDictionary();
            rd.Source = new Uri(StringTableUri, UriKind.RelativeOrAbsolute);
            // Each call appends another dictionary to the application-wide resources, so its
            // strings become visible to all XAML in the app.
            Application.Current.Resources.MergedDictionaries.Add(rd);
        }

        [SuppressMessage("Microsoft.Reliability", "CA2001:AvoidCallingProblematicMethods",
            MessageId = "System.Reflection.Assembly.LoadFile", Justification = "Load at runtime.")]
        public override void OnStartup(Dispatcher uiDispatcher)
        {
            if (IsLicensed == true)
            {
                base.OnStartup(uiDispatcher);
            }
            else
            {
                // If nothing exports IAppPluginsLoading, no activation hook is set, and this code
                // never starts the plugin in this session.
                IAppPluginsLoading appPluginsLoading =
                    CompositionHelper.Default.Container.GetExportedValueOrDefault<IAppPluginsLoading>();
                if (appPluginsLoading != null)
                {
                    if (appPluginsLoading.IsPluginsLoadingCompleted == true)
                    {
                        // Either branch subscribes asynchronously on the UI dispatcher, and the
                        // handler later calls base.OnStartup with that same dispatcher.
                        Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                        {
                            var appStore = CompositionHelper.Default.Container.GetExportedValueOrDefault<IAppStore>();
                            if (appStore != null)
                            {
                                appStore.SerialNumberActivated += appStore_SerialNumberActivated;
                            }
                        }));
                    }
                    else
                    {
                        // When loading is still in progress, the IAppStore lookup is deferred
                        // until PluginsLoadingCompleted fires.
                        appPluginsLoading.PluginsLoadingCompleted += (sender, e) =>
                        {
                            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                            {
                                var appStore =
                                    CompositionHelper.Default.Container.GetExportedValueOrDefault<IAppStore>();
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

        private void appStore_SerialNumberActivated(object sender, ActivationEventArgs e)
        {
            // The handler stays subscribed, so the IsPluginAssemblyLoaded check keeps later
            // activations from starting the base again.
            if (IsLicensed == true && IsPluginAssemblyLoaded == false)
            {
                base.OnStartup(Application.Current.Dispatcher);
            }
        }

        public static event EventHandler<EventArgs> AppShutdown;

        public static event EventHandler<CancelEventArgs> MainWindowClosing;

        public override void OnShutdown()
        {
            ReportEvent(AppShutdown, EventArgs.Empty);
        }

        public override void OnMainWindowClosing(CancelEventArgs e)
        {
            // Passes the host's own CancelEventArgs instance on, rather than a copy.
            ReportEvent(MainWindowClosing, e);
        }

        /// <summary>
        /// Evaluated on every read, so the license is queried again at startup and on each
        /// activation.
        /// </summary>
        private static bool IsLicensed
        {
            get { return LicenseHelper.IsFeatureAvailable(LicenseLimitationId.FULL_DISC_COPY); }
        }
    }
}
