using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Resources;
using System.Windows.Threading;
using Elnolin.Sdk;
using Elnolin.Sdk.Helper;
using Xunit;

namespace Suite.Tests.P017
{
    public class PluginLoadingTests
    {
        // The licence-gated Photobook EntryPoint leaves a payload that lies beside it (the Sync
        // EntryPoint assembly under its name) out of the composition.
        [Fact]
        public void GatedEntryPointLeavesItsPayloadUnloaded()
        {
            string dir = Path.GetDirectoryName(typeof(Elnolin.Plugins.Photobook.Plugin.EntryPoint).Assembly.Location);
            File.Copy(Path.Combine(dir, "Elnolin.Plugins.Sync.Plugin.dll"), Path.Combine(dir, "Photobook.dll"), true);

            var gated = new Elnolin.Plugins.Photobook.Plugin.EntryPoint();
            gated.OnStartup(Dispatcher.CurrentDispatcher);
            Assert.False(gated.IsPluginAssemblyLoaded);
            Assert.DoesNotContain(CompositionHelper.Default.Container.GetExports<EntryPointBase, IDictionary<string, object>>(), e => (double)e.Metadata["EuVersion"] == 14000);
        }

        // The ExternalPlaylist EntryPoint's payload is 016's own ExternalPlaylist.dll, built beside
        // it, and holds the string table that the EntryPoint merges once it is loaded. (Loading it
        // into the composition reflects over its WPF types, which Mono lacks.)
        [Fact]
        public void PayloadHoldsTheStringTableThatTheEntryPointMerges()
        {
            string dir = Path.GetDirectoryName(typeof(Elnolin.Plugins.ExternalPlaylist.Plugin.EntryPoint).Assembly.Location);
            Assembly payload = Assembly.LoadFrom(Path.Combine(dir, "ExternalPlaylist.dll"));
            string[] uri = Elnolin.Plugins.ExternalPlaylist.Plugin.EntryPoint.StringTableUri.Split(new[] { "/", ";Component/" }, StringSplitOptions.None);
            Assert.Equal(payload.GetName().Name, uri[uri.Length - 3]);

            using (var resources = new ResourceReader(payload.GetManifestResourceStream(payload.GetName().Name + ".g.resources")))
                Assert.Contains(Path.ChangeExtension(string.Join("/", uri.Skip(uri.Length - 2)), ".baml").ToLowerInvariant(), resources.Cast<DictionaryEntry>().Select(entry => (string)entry.Key));
        }
    }
}
