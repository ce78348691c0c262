using System;
using System.Reflection;
using System.Windows;
using System.Windows.Threading;
using Elnolin.Sdk.Attributes;
using Elnolin.Sdk.Helper;

namespace Elnolin.Plugins.Sync.Plugin
{
    /// <summary>
    /// The entry point of the Sync plugin.
    /// </summary>
    [ExportPlugin(14000)]
    public class EntryPoint : EntryPointBase
    {
        /// <summary>
        /// The URI reference of the Sync Styles.xaml ResourceDictionary file.
        /// </summary>
        public const string SyncStylesUri = "pack://application:,,,/Sync;Component/Resources/Styles.xaml";

        /// <summary>
        /// The URI reference of the Synch plugin string table.
        /// </summary>
        public const string StringTableUri = "pack://application:,,,/Sync;Component/Resources/SyncPluginStrings.xaml";

        /// <summary>
        /// Static, so subscribers do not need a reference to the plug-in instance. It is raised
        /// only from OnShutdown.
        /// </summary>
        public static event EventHandler<EventArgs> AppShutdown;

        /// <summary>
        /// Initializes a new instance of the <see cref="EntryPoint"/> class.
        /// </summary>
        public EntryPoint()
            : base("Sync.dll")
        {
        }

        /// <summary>
        /// Handles the <see cref="E:PluginAssemblyLoaded" /> event.
        /// </summary>
        /// <param name="pluginAssembly">The plugin assembly.</param>
        protected override void OnPluginAssemblyLoaded(Assembly pluginAssembly)
        {
            base.OnPluginAssemblyLoaded(pluginAssembly);
            // load string table
            var stringTable = new ResourceDictionary { Source = new Uri(StringTableUri, UriKind.RelativeOrAbsolute) };
            // The count check catches a dictionary that did not load, for example because the pack
            // URI does not match the assembly name or resource path. It raises an assertion but
            // does not stop the merge.
            System.Diagnostics.Trace.Assert(stringTable.Count > 0, "Sync plugin string table not loaded.");
            // Merging into the application resources makes the plug-in's strings resolvable from
            // any window. Each load adds another entry.
            Application.Current.Resources.MergedDictionaries.Add(stringTable);
        }

        public override void OnStartup(Dispatcher uiDispatcher)
        {
            // The base start-up runs only when this check passes. With the getter below, it always
            // does.
            if (IsLicensed)
            {
                base.OnStartup(uiDispatcher);
            }
        }

        public override void OnShutdown()
        {
            // Listeners receive empty event arguments. The shutdown notice carries no data.
            ReportEvent(AppShutdown, EventArgs.Empty);
        }

        /// <summary>
        /// Determines whether [is plugin licensed].
        /// </summary>
        private static bool IsLicensed
        {
            get { return true; }
        }
    }
}
