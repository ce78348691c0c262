/*
 * Builds small zip archives with protobuf-encoded entries and checks that BackupFile reads the
 * "_header" entry's fields and that isValidBackup refuses files without a readable header.
 */
using System;
using System.IO;
using DesktopClientLib.BackupTools;
using Google.Protobuf;
using Xunit;

namespace Suite.Tests.P009
{
    public class BackupFileTests
    {
        // Writes a zip holding the entry "_header" with the given protobuf fields, as the phone does.
        static string Archive(string entry, Action<CodedOutputStream> fields)
        {
            string dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            // The CodedOutputStream is disposed first, as the inner using, so its buffered bytes
            // are flushed before the file closes.
            using (var file = System.IO.File.Create(Path.Combine(dir, entry)))
            using (var output = new CodedOutputStream(file))
                fields(output);
            // The zip goes beside the folder rather than into it, so the folder holds only the one
            // entry while it is packed; afterwards the folder is deleted and the caller owns the
            // zip.
            string zip = dir + ".bin";
            System.IO.Compression.ZipFile.CreateFromDirectory(dir, zip);
            Directory.Delete(dir, true);
            return zip;
        }

        static void Header(CodedOutputStream o)
        {
            // Field 2 comes back as timestamp and fields 3, 5 and 7 as title, deviceId and
            // autobackup; fields 1 and 0xffff are written but not asserted.
            o.WriteTag(1, WireFormat.WireType.Varint); o.WriteInt32(1);
            o.WriteTag(2, WireFormat.WireType.Varint); o.WriteInt64(1700000000123L);
            o.WriteTag(3, WireFormat.WireType.LengthDelimited); o.WriteString("Weekly backup");
            o.WriteTag(5, WireFormat.WireType.LengthDelimited); o.WriteString("emulator-5554");
            o.WriteTag(7, WireFormat.WireType.Varint); o.WriteBool(true);
            o.WriteTag(0xffff, WireFormat.WireType.Varint); o.WriteBool(true);
        }

        [Fact]
        public void ReadsTheHeaderOfABackupArchive()
        {
            string zip = Archive("_header", Header);
            BackupInfo info = BackupFile.getBackupInfo(zip);

            Assert.True(BackupFile.isValidBackup(zip));
            Assert.Equal(1700000000123L, info.timestamp);
            Assert.Equal("Weekly backup", info.title);
            Assert.Equal("emulator-5554", info.deviceId);
            Assert.True(info.autobackup);
            Assert.Equal(7, info.sdkVersion); // absent field keeps its default
            System.IO.File.Delete(zip);
        }

        [Fact]
        public void RejectsArchivesWithoutAReadableHeader()
        {
            string noHeader = Archive("data", Header);
            string unknownField = Archive("_header", o => { o.WriteTag(9, WireFormat.WireType.Varint); o.WriteInt32(1); });
            string notZip = Path.GetTempFileName();
            System.IO.File.WriteAllText(notZip, "not a zip");

            // Four failing cases: a zip without "_header", a header holding only field 9, a text
            // file, and a path that does not exist; File.Delete does not throw for the missing
            // one.
            foreach (string file in new[] { noHeader, unknownField, notZip, notZip + ".missing" })
            {
                Assert.False(BackupFile.isValidBackup(file), file);
                System.IO.File.Delete(file);
            }
        }
    }
}
