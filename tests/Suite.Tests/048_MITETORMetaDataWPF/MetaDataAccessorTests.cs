extern alias P048;
using System.IO;
using P048::MITETOR.MetaDataWPF.IO;
using Xunit;

namespace Suite.Tests.P048
{
    public class MetaDataAccessorTests
    {
        [Fact]
        public void SavedTagsAreReadBackByANewAccessor()
        {
            string file = Path.GetTempFileName();
            var writer = new MetaDataAccessor(file);
            writer.SetMetadata("NMDS.MetaData.Title", "Song");
            writer.SetMetadata("NMDS.MetaData.ProductionYear", "1999");
            writer.SetMetadata("NMDS.MetaData.TrackNumber", "abc");
            writer.SetMetadata("NMDS.MetaData.CoverArtFrontImage.0", new byte[] { 1, 2, 3 });
            writer.Save();
            writer.SetMetadata("NMDS.MetaData.Album", "Not saved");

            var reader = new MetaDataAccessor(file);
            Assert.Equal("Song", reader.GetMetaData("NMDS.MetaData.Title"));
            Assert.Equal(1999, reader.GetMetaData("NMDS.MetaData.ProductionYear"));
            Assert.Equal(0, reader.GetMetaData("NMDS.MetaData.TrackNumber"));
            Assert.Equal(new byte[] { 1, 2, 3 }, reader.GetMetaData("NMDS.MetaData.CoverArtFrontImage.0"));
            Assert.Null(reader.GetMetaData("NMDS.MetaData.Album"));
            Assert.Null(reader.GetMetaData("NMDS.MetaData.Unknown"));
        }

        [Fact]
        public void MissingOrReadOnlyFileFailsWithIOException()
        {
            string file = Path.GetTempFileName();
            var accessor = new MetaDataAccessor(file);
            accessor.SetMetadata("NMDS.MetaData.Title", "Song");
            File.SetAttributes(file, FileAttributes.ReadOnly);
            Assert.Throws<IOException>(() => accessor.Save());
            Assert.Null(new MetaDataAccessor(file).GetMetaData("NMDS.MetaData.Title"));

            File.SetAttributes(file, FileAttributes.Normal);
            File.Delete(file);
            Assert.Throws<IOException>(() => new MetaDataAccessor(file));
        }
    }
}
