// Stand-in for the suite's host SDK (MediaHub.Sdk), which the first commit lacks.
// SevenZipHelper: reads 7-Zip archives from a stream. The SDK wraps 7-Zip (SevenZipSharp over
// 7z.dll); here the managed 7z reader of the SharpCompress package does the work. CheckStream
// tells whether the stream holds a readable 7z archive and whether it holds any file;
// ExtractStream writes its files, with their folders, below a folder. Both leave the stream open
// and at its start, so that it can be checked and then extracted.

using System;
using System.IO;
using System.Linq;
using SharpCompress.Archives;
using SharpCompress.Archives.SevenZip;
using SharpCompress.Common;
using SharpCompress.Readers;

namespace Elnolin.Sdk.Helper
{
    public static class SevenZipHelper
    {
        /// <summary>
        /// False when the stream is no readable 7z archive; newFilesExist is true when the archive
        /// holds at least one file.
        /// </summary>
        public static bool CheckStream(Stream stream, out bool newFilesExist)
        {
            newFilesExist = false;
            try
            {
                stream.Position = 0;
                if (!SevenZipArchive.IsSevenZipFile(stream))
                    return false;

                stream.Position = 0;
                using (var archive = SevenZipArchive.Open(stream, new ReaderOptions { LeaveStreamOpen = true }))
                    newFilesExist = archive.Entries.Any(entry => !entry.IsDirectory);
                return true;
            }
            catch (Exception ex)
            {
                if (ex is IOException || ex is InvalidOperationException || ex is ArchiveException || ex is NotSupportedException)
                    return false;
                throw;
            }
            finally
            {
                stream.Position = 0;
            }
        }

        /// <summary>
        /// Extracts every file of the 7z archive below the folder (created if missing), overwriting
        /// files of the same name; false when the archive cannot be read.
        /// </summary>
        public static bool ExtractStream(Stream stream, string targetFolder)
        {
            try
            {
                stream.Position = 0;
                Directory.CreateDirectory(targetFolder);
                using (var archive = SevenZipArchive.Open(stream, new ReaderOptions { LeaveStreamOpen = true }))
                    archive.WriteToDirectory(targetFolder, new ExtractionOptions { ExtractFullPath = true, Overwrite = true });
                return true;
            }
            catch (Exception ex)
            {
                if (ex is InvalidOperationException || ex is ArchiveException || ex is NotSupportedException || ex is InvalidFormatException)
                    return false;
                throw;
            }
            finally
            {
                stream.Position = 0;
            }
        }
    }
}
