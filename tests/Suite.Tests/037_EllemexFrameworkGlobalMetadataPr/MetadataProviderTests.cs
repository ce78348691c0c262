using System;
using System.IO;
using Ellemex.Framework.SmmBasics;
using Ellemex.Framework.SmmContracts;
using Xunit;

namespace Suite.Tests.P037
{
    public class MetadataProviderTests
    {
        // A file's metadata is read through the shared metadata provider as the library finds it;
        // the keys asked for are marked as tried (the native extractor reads no tags here).
        [Fact]
        public void MetadataOfAFileIsRead()
        {
            string file = Path.Combine(Path.GetTempPath(), "p037-" + Guid.NewGuid().ToString("N") + ".mp4");
            File.WriteAllBytes(file, new byte[100]);
            try
            {
                var keys = new[] { PropertyKeyFactory.Create(PredefinedPropertyKey.UserFolderType), PropertyKeyFactory.Create(PredefinedPropertyKey.FrameRate) };
                var metadata = Ellemex.Framework.MediaLibrary.MediaLibrary.GlobalMetadataProvider.GetMetadata(new MediaPath(new Uri(file)), keys, File.GetLastWriteTimeUtc(file));
                Assert.True(metadata.ExtractionInfo.GetHasPropertyBeenTriedToExtract(keys[0]));
            }
            finally
            {
                File.Delete(file);
            }
        }
    }
}
