using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Reflection;
using System.Windows;
using Elnolin.Sdk.Attributes;
using Elnolin.Sdk.Helper;


namespace Elnolin.Plugins.ExternalPlaylist.Plugin
{
    /// <summary>
    /// Main class of the ExternalPlaylist Plugin for Elnolin.
    /// Defines what the plugin should do when loaded
    /// </summary>
    [ExportPlugin(15000)]
    public class EntryPoint : EntryPointBase
    {
        #region Constants

        /// <summary>
        /// ExternalPlaylist strings
        /// </summary>
        public const string StringTableUri = @"pack://application:,,,/ExternalPlaylist;Component/Resources/ExternalPlaylistPluginStrings.xaml";

        #endregion Constants

        #region Events

        /// <summary>
        /// Notifies about the AppShutdown.
        /// </summary>
        public static event EventHandler<EventArgs> AppShutdown;

        public static event EventHandler<CancelEventArgs> MainWindowClosing;

        #endregion Events


        public EntryPoint()
            : base("ExternalPlaylist.dll")
        {
        }

        /// <summary>
        /// Gets called after the plugin assembly has been loaded into memory.
        /// </summary>
        /// <param name="pluginAssembly">The plugin assembly.</param>
        protected override void OnPluginAssemblyLoaded(Assembly pluginAssembly)
        {
            base.OnPluginAssemblyLoaded(pluginAssembly);

            var stringTable = new ResourceDictionary { Source = new Uri(StringTableUri, UriKind.RelativeOrAbsolute) };
            // An empty dictionary means the pack URI did not resolve to the string table; the
            // assert flags that instead of failing later on missing keys.
            Trace.Assert(stringTable.Count > 0, "ExternalPlaylist plugin string table not loaded.");
            // Merging into the application resources lets any window look up the plugin's strings
            // by key.
            Application.Current.Resources.MergedDictionaries.Add(stringTable);
        }

        /// <summary>
        /// Gets called when the plugin gets loaded.
        /// </summary>
        [SuppressMessage("Microsoft.Reliability", "CA2001:AvoidCallingProblematicMethods", MessageId = "System.Reflection.Assembly.LoadFile", Justification = "Load at runtime.")]
        public override void OnStartup(System.Windows.Threading.Dispatcher uiDispatcher)
        {
            // A FileNotFoundException during startup is swallowed, so the plugin stays inactive
            // without stopping the host.
            try
            {
                if (IsLicensed)
                    base.OnStartup(uiDispatcher);
            }
            catch (FileNotFoundException)
            {

            }
        }

        public override void OnShutdown()
        {
            // Listeners are static, so shutdown reaches them regardless of which instance they
            // subscribed through.
            this.ReportEvent(AppShutdown, EventArgs.Empty);
        }

        public override void OnMainWindowClosing(CancelEventArgs e)
        {
            // The same CancelEventArgs is passed on, so a listener setting Cancel affects the
            // host's closing.
            this.ReportEvent(MainWindowClosing, e);
        }

        private static bool IsLicensed
        {
            // Always true, so startup currently depends only on the base class succeeding.
            get { return true; }
        }
    }
}
