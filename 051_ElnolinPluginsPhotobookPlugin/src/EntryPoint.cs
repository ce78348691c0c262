using System;
using System.ComponentModel;
using System.ComponentModel.Composition;
using System.Diagnostics;
using System.Reflection;
using System.Windows;
using System.Windows.Threading;
using Elnolin.Sdk;
using Elnolin.Sdk.Attributes;
using Elnolin.Sdk.Helper;

namespace Elnolin.Plugins.Photobook.Plugin
{
    /// <summary>
    /// Photobook EntryPoint class.
    /// </summary>
    [ExportPlugin(9000)]
    public class EntryPoint : EntryPointBase
    {
        #region Fields

        /// <summary>
        /// Merged in this order, so for keys defined in both, the later dictionary wins.
        /// </summary>
        private static readonly string[] SharedResourceUris = new[]
                                                                  {
                                                                      "pack://application:,,,/Photobook;Component/Resources/PhotobookPluginStrings.xaml",
                                                                      "pack://application:,,,/Photobook;Component/Resources/Styles/PublicStyles.xaml"
                                                                  };
        #endregion

        #region Events

        /// <summary>
        /// Occurs when the application is shutting down.
        /// </summary>
        public static event EventHandler<EventArgs> AppShutdown;
        /// <summary>
        /// Handlers receive the same CancelEventArgs the application passed in, so setting Cancel
        /// can stop the close.
        /// </summary>
        public static event EventHandler<CancelEventArgs> MainWindowClosing;

        #endregion

        #region Construction

        /// <summary>
        /// Initializes a new instance of the <see cref="EntryPoint"/> class.
        /// </summary>
        public EntryPoint()
            : base("Photobook.dll")
        {
        }

        #endregion

        #region EntryPointBase members

        /// <summary>
        /// This method is called after the plugin assembly is loaded.
        /// </summary>
        protected override void OnPluginAssemblyLoaded(Assembly pluginAssembly)
        {
            base.OnPluginAssemblyLoaded(pluginAssembly);
            
            // Load shared resources/styles.
            foreach (var uri in SharedResourceUris)
            {
                var dictionary = new ResourceDictionary { Source = new Uri(uri) };
                // An empty dictionary means the pack URI did not resolve to content; the assertion
                // reports it but the dictionary is still merged.
                Trace.Assert(dictionary.Count > 0, "Photobook plugin resource not loaded.");
                // Merging into the application resources makes these strings and styles visible to
                // every window, not just the plugin's.
                Application.Current.Resources.MergedDictionaries.Add(dictionary);
            }
        }

        /// <summary>
        /// This method is called when the program is loading.
        /// </summary>
        /// <remarks>
        ///  Warning: OnStartup is normally not called on the UI thread.
        /// </remarks>
        public override void OnStartup(Dispatcher uiDispatcher)
        {
            // Without a dispatcher nothing can be marshalled to the UI thread, so startup is
            // abandoned after logging.
            if (uiDispatcher == null)
            {
                Trace.TraceError("uiDispatcher parameter is null!");
                return;
            }

            // The license check only gates the base startup; the dispatcher call below does not
            // depend on it.
            if (IsLicensed)
            {
                base.OnStartup(uiDispatcher);
            }

            if (IsPluginAssemblyLoaded)
            {
                // Queued at Background priority, so the internal components start after the
                // dispatcher has handled pending higher-priority work. This runs even when the
                // license check fails; only base.OnStartup is skipped.
                uiDispatcher.BeginInvoke(new Action(InitInternalEntryPoints), DispatcherPriority.Background);
            }
        }

        /// <summary>
        /// Runs on the UI thread. Every IEntryPoint export in the shared container is started in
        /// the order the container returns them; an exception from one Start stops the rest.
        /// </summary>
        private static void InitInternalEntryPoints()
        {
            var entryPoints = CompositionHelper.Default.Container.GetExportedValues<IEntryPoint>();

            foreach (var entryPoint in entryPoints)
            {
                entryPoint.Start();
            }
        }

        /// <summary>
        /// This method is called when the program is shutting down.
        /// </summary>
        public override void OnShutdown()
        {
            ReportEvent(AppShutdown, EventArgs.Empty);
        }

        public override void OnMainWindowClosing(CancelEventArgs e)
        {
            ReportEvent(MainWindowClosing, e);
        }

        #endregion

        #region Properties

        private static bool IsLicensed
        {
            get
            {
                return LicenseHelper.GetLimitation(Ellemex.License.LicenseLimitationId.LICENSE_LIMITATION_ID_MEDIAHUB_BOOK_CREATOR_FEATURES_EC_ENABLED,
                                                   Ellemex.License.GetLimitation_Flag.GL_DATE_TO_NOW);
            }
        }
        #endregion
    }
}
