using System;
using System.ComponentModel.Composition.Hosting;
using System.IO;
using Elnolin.Plugins.Sync.Properties;
using Elnolin.Plugins.Sync.ViewModels;
using Elnolin.Sdk;
using Elnolin.ViewModels;
using Xunit;

namespace Suite.Tests.P055
{
    public class PCShareOptionTests
    {
        // OK in the options dialog applies the page: sharing and the sync folder are stored (and
        // handed to the PC device from a worker).
        [Fact]
        public void ApplyStoresSharingAndTheSyncFolder()
        {
            // The host exports its library options page; here from the SDK's declaration.
            CompositionHelper.Default.Catalog.Catalogs.Add(new TypeCatalog(typeof(LibraryOptionsViewModel)));
            string folder = Path.Combine(Path.GetTempPath(), "p055-" + Guid.NewGuid().ToString("N"), "SyncUP");
            Settings.Default.SyncFolderPath = string.Empty;

            new PCShareOptionViewModel { SyncFolderPath = folder }.Apply();

            Settings.Default.Reload();
            Assert.Equal(folder, Settings.Default.SyncFolderPath);
            Assert.True(Settings.Default.IsPCShareEnable);
            Assert.Equal(folder, SetupDialogViewModel.GetSyncFolderPath());
        }
    }
}
