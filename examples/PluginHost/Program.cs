// Example host for the suite's plug-ins (Windows, WPF): PluginHost.exe [plug-in folder].
// It does the main application's part of the plug-in contract and no more: an EllemexApplication,
// the composition (CompositionHelper) over the host's own exports, the SDK's (the host
// application's main view model, library options and settings), the start page (054) and the
// [ExportPlugin] EntryPoints of the folder's plug-in assemblies (*.Plugin.dll), started with the UI
// dispatcher; IAppPluginsLoading completed after all starts; the main window (MainWindow) opened
// on the start page; the local library's indexed folders scanned at the start (029's
// MediaLibraryIndexingManager); OnMainWindowClosing / OnShutdown at the end.

using System;
using System.Collections.Generic;
using System.ComponentModel.Composition.Hosting;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows.Threading;
using Ellemex.DeviceManagerLibrary;
using Ellemex.Framework.Wpf;
using Elnolin.IndexingManager;
using Elnolin.Sdk;
using Elnolin.Sdk.Helper;
using Elnolin.Sdk.Properties;
using Elnolin.StartPage.ViewModels;

namespace PluginHost
{
    internal static class Program
    {
        [STAThread]
        private static int Main(string[] args)
        {
            string folder = Path.GetFullPath(args.Length > 0 ? args[0] : AppDomain.CurrentDomain.BaseDirectory);
            var app = new EllemexApplication();

            // The host's own exports, the SDK's, the start page's and the plug-in EntryPoint
            // assemblies; EntryPointBase adds each plug-in's payload assembly to the same catalog
            // when it starts.
            var catalog = new AggregateCatalog(new AssemblyCatalog(typeof(Program).Assembly), new AssemblyCatalog(typeof(EntryPointBase).Assembly),
                                               new AssemblyCatalog(typeof(StartPageViewModel).Assembly));
            foreach (string file in Directory.GetFiles(folder, "*.Plugin.dll"))
            {
                catalog.Catalogs.Add(new AssemblyCatalog(Assembly.LoadFrom(file)));
            }
            CompositionHelper.Default.CreateContainer(catalog);

            CompositionContainer container = CompositionHelper.Default.Container;
            var loading = (PluginsLoading)container.GetExportedValue<IAppPluginsLoading>();
            List<EntryPointBase> plugins = container.GetExports<EntryPointBase, IDictionary<string, object>>()
                .OrderBy(export => (double)export.Metadata["EuVersion"])
                .Select(export => export.Value)
                .ToList();

            var window = new MainWindow();
            window.ShowStatus("Starting " + plugins.Count + " plug-ins from " + folder);
            window.Closing += (sender, e) =>
            {
                foreach (EntryPointBase plugin in plugins.TakeWhile(plugin => !e.Cancel))
                {
                    plugin.OnMainWindowClosing(e);
                }
            };
            app.Exit += (sender, e) =>
            {
                plugins.ForEach(plugin => plugin.OnShutdown());
                CommonSettings.Instance.OnExit();
                DeviceManager.ShutdownConnectors();
            };

            app.Startup += (sender, e) =>
            {
                Dispatcher ui = app.Dispatcher;
                MediaLibraryIndexingManager.Instance.StartScanning();
                // Plug-ins are started off the UI thread, as the main application does.
                Task.Run(() =>
                {
                    foreach (EntryPointBase plugin in plugins)
                    {
                        try
                        {
                            plugin.OnStartup(ui);
                        }
                        catch (Exception ex)
                        {
                            Trace.TraceError("{0}: {1}", plugin.GetType().FullName, ex);
                        }
                    }
                }).ContinueWith(task => ui.BeginInvoke(new Action(() =>
                {
                    loading.Complete();
                    window.ShowStatus(string.Join(Environment.NewLine, plugins.Select(plugin =>
                        plugin.GetType().FullName + (plugin.IsPluginAssemblyLoaded ? ": loaded" : ": off"))));
                    window.OnPluginsStarted();
                })));
            };

            return app.Run(window);
        }
    }
}
