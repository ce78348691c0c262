// Stand-in for the ZipStorer library (System.IO.Compression.ZipStorer, 3.x API), which NuGet does
// not serve here. It hands the zip work on to the framework's System.IO.Compression.ZipArchive;
// only the members that DesktopClientLib's BackupFile calls.
using System.Collections.Generic;

namespace System.IO.Compression
{
    public class ZipStorer
    {
        public struct ZipFileEntry
        {
            public string FilenameInZip;
        }

        private readonly ZipArchive archive;

        private ZipStorer(ZipArchive archive)
        {
            this.archive = archive;
        }

        /// <summary>Throws InvalidDataException when the file is not a zip.</summary>
        public static ZipStorer Open(string filename, FileAccess access)
        {
            Stream stream = new FileStream(filename, FileMode.Open, access);
            try
            {
                return new ZipStorer(new ZipArchive(stream, access == FileAccess.Read ? ZipArchiveMode.Read : ZipArchiveMode.Update));
            }
            catch
            {
                stream.Dispose();
                throw;
            }
        }

        public List<ZipFileEntry> ReadCentralDir()
        {
            List<ZipFileEntry> result = new List<ZipFileEntry>();
            foreach (ZipArchiveEntry entry in archive.Entries)
            {
                result.Add(new ZipFileEntry { FilenameInZip = entry.FullName });
            }
            return result;
        }

        /// <summary>Copies the entry's data into the stream; false when the entry is not in the archive.</summary>
        public bool ExtractFile(ZipFileEntry zfe, Stream stream)
        {
            ZipArchiveEntry entry = archive.GetEntry(zfe.FilenameInZip);
            if (entry == null)
            {
                return false;
            }
            using (Stream data = entry.Open())
            {
                data.CopyTo(stream);
            }
            return true;
        }

        public void Close()
        {
            archive.Dispose();
        }
    }
}
