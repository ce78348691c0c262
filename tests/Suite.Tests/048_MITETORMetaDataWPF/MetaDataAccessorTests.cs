/*
 * Checks that a MetaDataAccessor keeps tag values in memory until Save writes them into the file,
 * so only a second accessor opened on the same path shows what reached disk. One test writes tags
 * to a small made mp3 and reads them back. The other checks two failures: saving to a read-only
 * file and opening a deleted one both end in IOException.
 */
extern alias P048;
using System;
using System.IO;
using System.Linq;
using P048::MITETOR.MetaDataWPF.IO;
using Xunit;

namespace Suite.Tests.P048
{
    public class MetaDataAccessorTests
    {
        // Tags saved to a made mp3 (20 silent MPEG-1 layer III frames) are in the file: a new
        // accessor reads them back from it.
        [Fact]
        public void SavedTagsAreReadBackByANewAccessor()
        {
            string file = Path.Combine(Path.GetTempPath(), "p048-" + Guid.NewGuid().ToString("N") + ".mp3");
            // One 417-byte frame has three header bytes and the rest zero; repeated 20 times it
            // gives an 8,340-byte file.
            var frame = new byte[417];
            frame[0] = 0xFF; frame[1] = 0xFB; frame[2] = 0x90;
            File.WriteAllBytes(file, Enumerable.Repeat(frame, 20).SelectMany(b => b).ToArray());
            var writer = new MetaDataAccessor(file);
            writer.SetMetadata("NMDS.MetaData.Title", "Song");
            writer.SetMetadata("NMDS.MetaData.Genre", "Jazz");
            // The year goes in as the string "1999" and comes back below as the int 1999, so the
            // accessor converts it between the two.
            writer.SetMetadata("NMDS.MetaData.ProductionYear", "1999");
            writer.SetMetadata("NMDS.MetaData.CoverArtFrontImage.0", new byte[] { 1, 2, 3 });
            writer.Save();
            // This is set after Save, so the reader below must see null for Album.
            writer.SetMetadata("NMDS.MetaData.Album", "Not saved");

            var reader = new MetaDataAccessor(file);
            Assert.Equal("Song", reader.GetMetaData("NMDS.MetaData.Title"));
            Assert.Equal("Jazz", reader.GetMetaData("NMDS.MetaData.Genre"));
            Assert.Equal(1999, reader.GetMetaData("NMDS.MetaData.ProductionYear"));
            Assert.Equal(new byte[] { 1, 2, 3 }, reader.GetMetaData("NMDS.MetaData.CoverArtFrontImage.0"));
            Assert.Null(reader.GetMetaData("NMDS.MetaData.Album"));
            Assert.Null(reader.GetMetaData("NMDS.MetaData.Unknown"));
            File.Delete(file);
        }

        [Fact]
        public void MissingOrReadOnlyFileFailsWithIOException()
        {
            // GetTempFileName leaves an empty file. Making it read-only makes Save fail, and the
            // failed Save leaves no title that a new accessor can read.
            string file = Path.GetTempFileName();
            var accessor = new MetaDataAccessor(file);
            accessor.SetMetadata("NMDS.MetaData.Title", "Song");
            File.SetAttributes(file, FileAttributes.ReadOnly);
            Assert.Throws<IOException>(() => accessor.Save());
            Assert.Null(new MetaDataAccessor(file).GetMetaData("NMDS.MetaData.Title"));

            // The attribute is cleared first so the delete goes through; the constructor then
            // fails on the missing path.
            File.SetAttributes(file, FileAttributes.Normal);
            File.Delete(file);
            Assert.Throws<IOException>(() => new MetaDataAccessor(file));
        }
    }
}
