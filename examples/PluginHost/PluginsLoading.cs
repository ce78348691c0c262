// Example host: the host's IAppPluginsLoading export, completed once every plug-in has been started.

using System;
using System.ComponentModel.Composition;
using Elnolin.Sdk;

namespace PluginHost
{
    [Export(typeof(IAppPluginsLoading))]
    public class PluginsLoading : IAppPluginsLoading
    {
        public bool IsPluginsLoadingCompleted { get; private set; }

        public event EventHandler PluginsLoadingCompleted;

        public void Complete()
        {
            IsPluginsLoadingCompleted = true;
            PluginsLoadingCompleted?.Invoke(this, EventArgs.Empty);
        }
    }
}
