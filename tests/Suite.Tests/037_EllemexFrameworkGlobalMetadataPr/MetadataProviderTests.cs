/*
 * Builds small media files byte by byte and runs them through the library's shared metadata
 * provider. Chunk and Ints assemble a minimal RIFF AVI whose duration and picture size are then
 * read back. A run of identical MPEG frames forms an mp3; tags stored through the provider are
 * written into it and read by a separate accessor. Each file gets a unique temporary name and is
 * deleted in a finally block.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using Ellemex.Framework.SmmBasics;
using Ellemex.Framework.SmmContracts;
using NMCoFoundationLib;
using NMDataServicesLib;
using Xunit;

namespace Suite.Tests.P037
{
    public class MetadataProviderTests
    {
        // A RIFF chunk: its id, its size and its data.
        private static byte[] Chunk(string id, params byte[][] parts)
        {
            // The parts are gathered first because the size field must be written before the data.
            // The size counts only the data, not the 8 bytes of id and size.
            var data = new MemoryStream();
            foreach (byte[] part in parts) data.Write(part, 0, part.Length);
            var chunk = new MemoryStream();
            var writer = new BinaryWriter(chunk);
            // The id must be exactly four ASCII characters; any other length would shift every
            // later field.
            writer.Write(Encoding.ASCII.GetBytes(id));
            writer.Write((int)data.Length);
            writer.Write(data.ToArray());
            return chunk.ToArray();
        }

        private static byte[] Ints(params int[] values)
        {
            var bytes = new byte[values.Length * 4];
            // BlockCopy copies the ints in the machine's byte order, which matches RIFF's
            // little-endian fields on little-endian machines. Four values give 16 bytes.
            Buffer.BlockCopy(values, 0, bytes, 0, bytes.Length);
            return bytes;
        }

        // A made AVI of 100 frames of 320x240 at 25 frames a second (4 s) is read through the
        // shared metadata provider as the library finds it: its duration and its picture size.
        [Fact]
        public void DurationAndSizeOfAVideoAreRead()
        {
            string file = Path.Combine(Path.GetTempPath(), "p037-" + Guid.NewGuid().ToString("N") + ".avi");
            byte[] avih = Chunk("avih", Ints(40000, 0, 0, 0, 100, 0, 1, 0, 320, 240, 0, 0, 0, 0));
            // After the "vids" type and "DIB " handler come scale 1, rate 25 and length 100, which
            // give 100 / 25 = 4 s, the duration checked below.
            byte[] strh = Chunk("strh", Encoding.ASCII.GetBytes("vidsDIB "), Ints(0, 0, 0, 1, 25, 0, 100, 0, 0, 0, 0, 0));
            byte[] strf = Chunk("strf", Ints(40, 320, 240, 0x180001, 0, 0, 0, 0, 0, 0));
            // The hdrl list nests avih and one strl stream list, and an empty movi list follows it
            // inside the RIFF body.
            byte[] hdrl = Chunk("LIST", Encoding.ASCII.GetBytes("hdrl"), avih, Chunk("LIST", Encoding.ASCII.GetBytes("strl"), strh, strf));
            File.WriteAllBytes(file, Chunk("RIFF", Encoding.ASCII.GetBytes("AVI "), hdrl, Chunk("LIST", Encoding.ASCII.GetBytes("movi"))));
            try
            {
                var keys = new[] { PropertyKeyFactory.Create(PredefinedPropertyKey.DurationExact), PropertyKeyFactory.Create(PredefinedPropertyKey.Resolution) };
                var metadata = Ellemex.Framework.MediaLibrary.MediaLibrary.GlobalMetadataProvider.GetMetadata(new MediaPath(new Uri(file)), keys, File.GetLastWriteTimeUtc(file));
                // The duration is compared to 3 decimal places.
                Assert.Equal(4.0, metadata.GeneralMetadata.GetDouble(keys[0]), 3);
                // Stream 0 is the single video stream described by strh and strf.
                Dimension size = metadata.GetStreamMetadata(0).GetDimension(keys[1]);
                Assert.Equal(320, size.Width);
                Assert.Equal(240, size.Height);
            }
            finally
            {
                File.Delete(file);
            }
        }

        // A Title and Genre stored through the provider (as Recode stores them after a conversion) go into a
        // made mp3 (20 silent MPEG-1 layer III frames): a new accessor reads them from the file.
        [Fact]
        public void StoredTagsAreWrittenIntoTheFile()
        {
            string file = Path.Combine(Path.GetTempPath(), "p037-" + Guid.NewGuid().ToString("N") + ".mp3");
            var frame = new byte[417];
            frame[0] = 0xFF; frame[1] = 0xFB; frame[2] = 0x90;
            // The same 417-byte array, with only its first three bytes set, is repeated 20 times
            // to form the whole file.
            File.WriteAllBytes(file, Enumerable.Repeat(frame, 20).SelectMany(b => b).ToArray());
            try
            {
                var values = new PropertyContainer();
                values.SetString(PropertyKeyFactory.Create(PredefinedPropertyKey.Title), "Song");
                values.SetString(PropertyKeyFactory.Create(PredefinedPropertyKey.Genre), "Jazz");
                // A default DateTime is passed as the time here, since the test only checks what
                // reaches the file.
                Ellemex.Framework.MediaLibrary.MediaLibrary.GlobalMetadataProvider.StoreMetadata(new MediaPath(new Uri(file)), values, new DateTime());
                // A fresh accessor opened on the file, not on the provider, reads the tags, so the
                // values must have been written into the file itself.
                var fromFile = (INMCFPropertyContainer2)UriAccessFactory.OpenUriAs<INMDSGetObjectMetaData>(new Uri(file)).GetObjectMetaData(0).GetGeneralMetaData();
                Assert.Equal("Song", fromFile.GetString("NMDS.MetaData.Title"));
                Assert.Equal("Jazz", fromFile.GetString("NMDS.MetaData.Genre"));
            }
            finally
            {
                File.Delete(file);
            }
        }
    }
}
