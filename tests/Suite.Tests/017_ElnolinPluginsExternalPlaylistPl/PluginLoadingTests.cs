using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Threading;
using Elnolin.Sdk;
using Elnolin.Sdk.Helper;
using Xunit;

namespace Suite.Tests.P017
{
    public class PluginLoadingTests
    {
        // Payload stand-in: the built Sync EntryPoint assembly (056, [ExportPlugin(14000)]) copied
        // beside the EntryPoints (in xunit's shadow copy) under the payload names they load.
        [Fact]
        public void EntryPointLoadsItsPayloadIntoTheCompositionUnlessUnlicensed()
        {
            string dir = Path.GetDirectoryName(typeof(Elnolin.Plugins.ExternalPlaylist.Plugin.EntryPoint).Assembly.Location);
            foreach (string payload in new[] { "Photobook.dll", "ExternalPlaylist.dll" })
                File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Elnolin.Plugins.Sync.Plugin.dll"), Path.Combine(dir, payload), true);
            bool PayloadExported() => CompositionHelper.Default.Container.GetExports<EntryPointBase, IDictionary<string, object>>()
                .Any(e => (double)e.Metadata["EuVersion"] == 14000);

            var gated = new Elnolin.Plugins.Photobook.Plugin.EntryPoint();
            gated.OnStartup(Dispatcher.CurrentDispatcher);
            Assert.False(gated.IsPluginAssemblyLoaded);
            Assert.False(PayloadExported());

            var plugin = new Elnolin.Plugins.ExternalPlaylist.Plugin.EntryPoint();
            plugin.OnStartup(Dispatcher.CurrentDispatcher);
            Assert.True(plugin.IsPluginAssemblyLoaded);
            Assert.True(PayloadExported());
        }
    }
}
