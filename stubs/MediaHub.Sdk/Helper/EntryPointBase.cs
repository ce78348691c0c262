// Stand-in for the suite's host SDK (MediaHub.Sdk), which the first commit lacks.
// EntryPointBase: the base of every plug-in EntryPoint. OnStartup loads the plug-in's own
// assembly (named in the constructor) from the folder of the EntryPoint's assembly, adds it to
// the composition so that its exports are found, and then calls OnPluginAssemblyLoaded on the
// UI dispatcher (the EntryPoints merge resource dictionaries there).

using System;
using System.ComponentModel;
using System.ComponentModel.Composition.Hosting;
using System.IO;
using System.Reflection;
using System.Windows.Threading;

namespace Elnolin.Sdk.Helper
{
    public abstract class EntryPointBase
    {
        private readonly string pluginDllName;

        protected EntryPointBase(string pluginDllName)
        {
            this.pluginDllName = pluginDllName;
        }

        /// <summary>
        /// True once the plug-in assembly is loaded and in the composition.
        /// </summary>
        public bool IsPluginAssemblyLoaded { get; private set; }

        /// <summary>
        /// Loads the plug-in assembly (a missing file throws FileNotFoundException), adds it to the
        /// composition and calls OnPluginAssemblyLoaded. May be called off the UI thread.
        /// </summary>
        public virtual void OnStartup(Dispatcher uiDispatcher)
        {
            string folder = Path.GetDirectoryName(GetType().Assembly.Location);
            Assembly pluginAssembly = Assembly.LoadFrom(Path.Combine(folder, pluginDllName));

            CompositionHelper.Default.Catalog.Catalogs.Add(new AssemblyCatalog(pluginAssembly));
            IsPluginAssemblyLoaded = true;

            if (uiDispatcher == null || uiDispatcher.CheckAccess())
            {
                OnPluginAssemblyLoaded(pluginAssembly);
            }
            else
            {
                uiDispatcher.Invoke(DispatcherPriority.Normal, new Action(() => OnPluginAssemblyLoaded(pluginAssembly)));
            }
        }

        /// <summary>
        /// Called after the plug-in assembly is loaded; the base does nothing more, so an override
        /// may skip it.
        /// </summary>
        protected virtual void OnPluginAssemblyLoaded(Assembly pluginAssembly)
        {
        }

        public virtual void OnShutdown()
        {
        }

        public virtual void OnMainWindowClosing(CancelEventArgs e)
        {
        }

        /// <summary>
        /// Raises the event with this EntryPoint as sender, if anyone listens.
        /// </summary>
        protected void ReportEvent<T>(EventHandler<T> handler, T e) where T : EventArgs
        {
            if (handler != null)
            {
                handler(this, e);
            }
        }
    }
}
