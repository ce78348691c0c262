/*
 * Stores binary property values as files under a "gmds_dbext" folder inside basePath, and turns
 * them back into path references. Each value normally gets a file in a folder derived from the
 * media object id, named from the id, the property key and a suffix. When that path would be too
 * long, the value goes to a shorter location built from the object's primary key and id, and the
 * stored reference holds only a two-byte header and the key part of the name.
 * SerializeBytesInProperty writes files or queues them, WriteAllBinaryDataIntoDbExtension flushes
 * the queue, and DeserializeBytesInProperty rebuilds a full path from either kind of reference.
 * Removing, moving and timestamp updates search both locations by file-name prefix, so the primary
 * key must be set before any of these calls.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;

using Ellemex.Framework.SmmContracts;
using Ellemex.Framework.SmmBasics;

namespace Ellemex.Framework.GlobalMetadataStore
{
    internal class BinaryDataHandler : IBinaryDataHandler
    {
        /// <summary>
        /// Joined to basePath by plain string concatenation, not Path.Combine, so the leading and
        /// trailing backslashes supply the separators.
        /// </summary>
        public const string BaseFolderName = "\\gmds_dbext\\";

        /// <summary>
        /// Root folder for every file this handler touches; it is set once in the constructor from
        /// basePath.
        /// </summary>
        private string dbExtentPath = string.Empty;
        private MediaObjectId mediaObjectId = new MediaObjectId();
        private long pkMediaObject;
        /// <summary>
        /// Marker prefix placed before a key-based name in a serialized reference. It is shared by
        /// all instances and compared byte for byte in IsDataContainingPartialName, and its length
        /// sets how many leading bytes are skipped when decoding.
        /// </summary>
        private static byte[] partialPathHeader = new byte[2];
        /// <summary>
        /// Values whose full path was too long, each paired with the key part of its file name;
        /// SerializeBytesInProperty adds to it.
        /// </summary>
        private List<KeyValuePair<string, byte[]>> listBinaryData4Write = new List<KeyValuePair<string, byte[]>>();

        public const string OriginalStreamNumber = "OSN";
        /// <summary>
        /// Write-only. Changing it after construction changes the key-based paths used by every
        /// later serialize, flush, remove and move call, so set it before those calls.
        /// </summary>
        public long PkMediaObject { set { this.pkMediaObject = value; } }
        private static readonly DateTime minFileTime = new DateTime(1601, 1, 1);    // minFileTime - The minimum representable local file time.

        /// <summary>
        /// A handler serves one media object: the id selects the object-id folder and file name,
        /// and pkObject together with the id selects the key-based location.
        /// </summary>
        public BinaryDataHandler(string basePath, MediaObjectId ObjectId, long pkObject)
        {
            this.dbExtentPath = GetDbExtensionPath(basePath);
            this.mediaObjectId = ObjectId;
            this.pkMediaObject = pkObject;
        }

        public static string GetDbExtensionPath(string basePath)
        {
            return basePath + BaseFolderName;
        }

        /// <summary>
        /// Creates only the root extension folder; the instance methods create their own subfolders
        /// as they write.
        /// </summary>
        public static void CreateDbExtensionPath(string basePath)
        {
            string path = GetDbExtensionPath(basePath);
            if (!Directory.Exists(path))
                Directory.CreateDirectory(path);
        }

        #region IBinaryDataHandler Members
        public const int binarySizeThreshold = 1024;

        /// <summary>
        /// Writes the values that SerializeBytesInProperty queued because their full path was too
        /// long. Each file name is the key-based path with the property part appended as plain
        /// text. The queue is never cleared, so calling this again rewrites the same files. A
        /// failed write is traced and rethrown.
        /// </summary>
        public void WriteAllBinaryDataIntoDbExtension()
        {
            if (listBinaryData4Write.Count <= 0) return;

            // filepath is a file-name prefix, not a folder. Each queued key is appended to it
            // below with no separator, and only its directory part is created.
            string filepath = Path.Combine(this.dbExtentPath, GMDSFunctionalImpl.GetPartPathFromPkandIdObject(this.pkMediaObject, this.mediaObjectId));
            string folderPath = Path.GetDirectoryName(filepath);
            Directory.CreateDirectory(folderPath);

            foreach (var oneBinary in listBinaryData4Write)
            {
                try
                {
                    // FileMode.Create overwrites any existing file with the same name, so a
                    // repeated flush replaces the files rather than appending to them.
                    using (var writer = new BinaryWriter(new FileStream(filepath + oneBinary.Key, FileMode.Create)))
                    {
                        writer.Write(oneBinary.Value);
                    }
                }
                catch (IOException e)
                {
                    Trace.TraceInformation("Cannot write binary file at present:" + e.Message);
                    throw;
                }
            }

        }
        public byte[] SerializeBytesInProperty(byte[] data, IPropertyKey key, string suffix)
        {
            // The long form is tried first: the object-id folder plus a name built from the id,
            // the key and the suffix.
            string fileName = GMDSFunctionalImpl.GetNameFromObjectIdAndKey(this.mediaObjectId, key, suffix);
            string folderByObjectId = GMDSFunctionalImpl.GetFolderPathFromObjectId(this.mediaObjectId);

            string folderPath = Path.Combine(dbExtentPath, folderByObjectId);
            string filePath = Path.Combine(folderPath, fileName);
            // A path that is too long is not written now. The value is queued, and the returned
            // bytes hold the header and the key part, so WriteAllBinaryDataIntoDbExtension must
            // run before the reference can be read back. For a 10-byte UTF-8 key part, the result
            // is 12 bytes: the 2 header bytes followed by the name.
            if (GMDSFunctionalImpl.IsPathSurpassMaxLength(filePath))
            {
                System.Text.StringBuilder sb = new System.Text.StringBuilder();
                GMDSFunctionalImpl.AppendPartNameFromKey(sb, key, suffix);
                byte[] partPath = System.Text.Encoding.UTF8.GetBytes(sb.ToString());
                listBinaryData4Write.Add(new KeyValuePair<string, byte[]>(sb.ToString(), data));
                byte[] result = new byte[partPath.Length + partialPathHeader.Length];  // using a special flag to mark its a part path
                Buffer.BlockCopy(BinaryDataHandler.partialPathHeader, 0, result, 0, BinaryDataHandler.partialPathHeader.Length);
                Buffer.BlockCopy(partPath, 0, result, BinaryDataHandler.partialPathHeader.Length, partPath.Length);
                return result;
            }
            // The path is short enough, so the folder is created and the file is written at once,
            // replacing any earlier file, and the full path itself is returned as UTF-8 bytes.
            Directory.CreateDirectory(folderPath);

            try
            {
                using (var writer = new BinaryWriter(new FileStream(filePath, FileMode.Create)))
                {
                    writer.Write(data);
                }
            }
            catch (IOException e)
            {
                // The failure is traced and rethrown, so the caller gets the original IOException
                // and no reference is returned.
                Trace.TraceInformation("Cannot write binary file at present:" + e.Message);
                throw;
            }
            return System.Text.Encoding.UTF8.GetBytes(filePath);
        }

        /// <summary>
        /// True when the leading bytes of data equal the header. data must be at least as long as
        /// the header.
        /// </summary>
        private static bool IsDataContainingPartialName(byte[] data)
        {
            for (int i = 0; i < BinaryDataHandler.partialPathHeader.Length; i++)
            {
                if (data[i] != BinaryDataHandler.partialPathHeader[i])
                    return false;
            }
            return true;
        }

        public byte[] DeserializeBytesInProperty(byte[] data, IPropertyKey key)
        {
            if (data == null)
                throw new ArgumentNullException("data");
            if (key == null)
                throw new ArgumentNullException("key");
            byte[] resultdata = null;
            // A header-marked reference holds only the key part. The pk/id prefix is rebuilt from
            // this instance's current pk and id and joined by plain concatenation, which matches
            // how WriteAllBinaryDataIntoDbExtension named the file.
            if (IsDataContainingPartialName(data))
            {
                string folderPathOfId = Path.Combine(this.dbExtentPath, GMDSFunctionalImpl.GetPartPathFromPkandIdObject(this.pkMediaObject, this.mediaObjectId));
                string fileName = Encoding.UTF8.GetString(data, BinaryDataHandler.partialPathHeader.Length, data.Length - BinaryDataHandler.partialPathHeader.Length);
                data = System.Text.Encoding.UTF8.GetBytes(folderPathOfId + fileName);
            }

            // The output is the key's 32-bit hash code followed by the path bytes, with the hash
            // in the machine's byte order as BitConverter writes it. A 40-byte path gives a
            // 44-byte result.
            resultdata = new byte[sizeof(int) + data.Length];
            byte[] hashKeyBytes = System.BitConverter.GetBytes(key.GetHashCode());
            Buffer.BlockCopy(hashKeyBytes, 0, resultdata, 0, sizeof(int));
            Buffer.BlockCopy(data, 0, resultdata, sizeof(int), data.Length);

            return resultdata;
        }

        /// <summary>
        /// Deletes every file of this object in both locations. It continues after a failed delete,
        /// returns false if any delete threw an I/O or access error, and returns true when nothing
        /// was found.
        /// </summary>
        public bool RemoveBinaryFiles()
        {
            bool isFileRemoved = true;

            string folderByObjectId = GMDSFunctionalImpl.GetFolderPathFromObjectId(this.mediaObjectId);
            string folderByOfId = Path.Combine(this.dbExtentPath, folderByObjectId);
            string partialNameNotConsiderProps = GMDSFunctionalImpl.GetPartNameFromObjectId(this.mediaObjectId);
            // This location is skipped when the folder is missing or the id-based prefix alone is
            // too long. The key-based block below always runs.
            if (Directory.Exists(folderByOfId) && !GMDSFunctionalImpl.IsPathSurpassMaxLength(folderByOfId + partialNameNotConsiderProps))
            {
                string[] allFileNames = Directory.GetFiles(folderByOfId, partialNameNotConsiderProps + "*");
                foreach (var fileNameEachOne in allFileNames)
                {
                    try { File.Delete(fileNameEachOne); }
                    catch (System.IO.IOException) { isFileRemoved = false; }
                    catch (System.UnauthorizedAccessException) { isFileRemoved = false; }
                }
            }
            { 
                // The key-based location is always checked, because an object can have files in
                // both places when only some of its property paths were too long.
                string partialfilepath = Path.Combine(this.dbExtentPath, GMDSFunctionalImpl.GetPartPathFromPkandIdObject(this.pkMediaObject, this.mediaObjectId));
                string partfolder = Path.GetDirectoryName(partialfilepath);
                string partialNameNotConsiderPart = Path.GetFileName(partialfilepath);
                if (Directory.Exists(partfolder))
                {
                    string[] allPartFileNames = Directory.GetFiles(partfolder, partialNameNotConsiderPart + "*");
                    foreach (var fileNameEachOne in allPartFileNames)
                    {
                        try { File.Delete(fileNameEachOne); }
                        catch (System.IO.IOException) { isFileRemoved = false; }
                        catch (System.UnauthorizedAccessException) { isFileRemoved = false; }
                    }
                }
            }
                return isFileRemoved;
        }

        /// <summary>
        /// For each key, this deletes files named from the id and that key, with any suffix, from
        /// the object-id folder. It also deletes files named by the pk/id prefix plus the key part
        /// from the key-based folder. Failed deletes are ignored and nothing is reported.
        /// </summary>
        public void RemoveBinaryFiles(IEnumerable<IPropertyKey> keys)
        {
            string filepath = Path.Combine(this.dbExtentPath, GMDSFunctionalImpl.GetPartPathFromPkandIdObject(this.pkMediaObject, this.mediaObjectId));
            string partfolder = Path.GetDirectoryName(filepath);
            string partialNameNotConsiderPart = Path.GetFileName(filepath);
            // Checked once before the loop, so a folder created during the loop is not searched.
            bool existsPart = Directory.Exists(partfolder);
            foreach (IPropertyKey key in keys)
            {
                string folderByObjectId = GMDSFunctionalImpl.GetFolderPathFromObjectId(this.mediaObjectId);
                // An empty suffix combined with the trailing wildcard in the search pattern
                // matches this key's file whatever its suffix is.
                string nameByObjectIdAndKey = GMDSFunctionalImpl.GetNameFromObjectIdAndKey(this.mediaObjectId, key, string.Empty);
                string fullFolder = Path.Combine(dbExtentPath, folderByObjectId);
                if (Directory.Exists(fullFolder) && !GMDSFunctionalImpl.IsPathSurpassMaxLength(fullFolder + nameByObjectIdAndKey))
                {
                    string[] allFileNames = Directory.GetFiles(fullFolder, nameByObjectIdAndKey + "*");
                    foreach (string fileNameEachOne in allFileNames)
                    {
                        try { File.Delete(fileNameEachOne); }
                        catch (System.IO.IOException) { }
                        catch (System.UnauthorizedAccessException) { }
                    }
                }
                if (existsPart)
                {
                    System.Text.StringBuilder sb = new System.Text.StringBuilder();
                    GMDSFunctionalImpl.AppendPartNameFromKey(sb, key, string.Empty);
                    string[] allPartFileNames = Directory.GetFiles(partfolder, partialNameNotConsiderPart + sb.ToString() + "*");
                    foreach (var fileNameEachOne in allPartFileNames)
                    {
                        try { File.Delete(fileNameEachOne); }
                        catch (System.IO.IOException) { }
                        catch (System.UnauthorizedAccessException) { }
                    }
                }
            }
        }

        /// <summary>
        /// Renames this object's files to newId, keeping the part of each name that follows the old
        /// prefix. Exceptions from delete or move are not caught, so a failure can leave some files
        /// moved and others not. The handler keeps the old id afterwards, so its later calls still
        /// address the old paths.
        /// </summary>
        public void MoveBinaryFiles(MediaObjectId newId)
        {
            string fullFolder = Path.Combine(dbExtentPath, GMDSFunctionalImpl.GetFolderPathFromObjectId(this.mediaObjectId));
            string newFolder = Path.Combine(dbExtentPath, GMDSFunctionalImpl.GetFolderPathFromObjectId(newId));
            string name = GMDSFunctionalImpl.GetPartNameFromObjectId(this.mediaObjectId);
            string newName = GMDSFunctionalImpl.GetPartNameFromObjectId(newId);

            // If newId's folder plus name is over the limit, files from both old locations end up
            // under newId's key-based prefix.
            if (GMDSFunctionalImpl.IsPathSurpassMaxLength(newFolder + newName))
            {
                string filepath = Path.Combine(this.dbExtentPath, GMDSFunctionalImpl.GetPartPathFromPkandIdObject(this.pkMediaObject, newId));
                newFolder = Path.GetDirectoryName(filepath);
                newName = Path.GetFileName(filepath);
            }
            // The old primary folder is handled first, and then the old key-based location.
            if (Directory.Exists(fullFolder) && !GMDSFunctionalImpl.IsPathSurpassMaxLength(fullFolder + name))
            {
                Directory.CreateDirectory(newFolder);
                string[] allFileNames = Directory.GetFiles(fullFolder, name + "*");
                foreach (string fileNameEachOne in allFileNames)
                {
                    // For old name N and a file named NP.ext, converted is P.ext and the file
                    // becomes newName followed by P.ext.
                    string converted = Path.GetFileName(fileNameEachOne).Substring(name.Length);
                    string newFileName = Path.Combine(newFolder, newName + converted);
                    // File.Move throws if the destination exists, so any file already there is
                    // deleted first; File.Delete does nothing when the file is missing.
                    File.Delete(newFileName);
                    File.Move(fileNameEachOne, newFileName);
                }
            }

            {
                string filepath = Path.Combine(this.dbExtentPath, GMDSFunctionalImpl.GetPartPathFromPkandIdObject(this.pkMediaObject, this.mediaObjectId));
                string partfolder = Path.GetDirectoryName(filepath);
                if (Directory.Exists(partfolder))
                {
                    string newPartPath = Path.Combine(this.dbExtentPath, GMDSFunctionalImpl.GetPartPathFromPkandIdObject(this.pkMediaObject, newId));
                    string newPartFolder = Path.GetDirectoryName(newPartPath);
                    Directory.CreateDirectory(newPartFolder);
                    string partialNameNotConsiderPart = Path.GetFileName(filepath);
                    string[] allPartFileNames = Directory.GetFiles(partfolder, partialNameNotConsiderPart + "*");
                    foreach (var fileNameEachOne in allPartFileNames)
                    {
                        // Files from the key-based location move to the key-based location of
                        // newId; the property part of the name is kept.
                        string converted = Path.GetFileName(fileNameEachOne).Substring(partialNameNotConsiderPart.Length);
                        string newFileName = Path.Combine(newPartFolder, Path.GetFileName(newPartPath) + converted);
                        File.Delete(newFileName);
                        File.Move(fileNameEachOne, newFileName);
                    }
                }
            }
        }

        /// <summary>
        /// Public setter and private getter: callers mark which key holds a path, and only
        /// IsPropertyPath reads it.
        /// </summary>
        public IPropertyKey PathKey { private get; set; }
        public bool IsPropertyPath(IPropertyKey key)
        {
            if (key == null)
                throw new ArgumentNullException("key");
            // Returns false whenever PathKey was never set; otherwise the key's Equals decides.
            return PathKey != null ? key.Equals(this.PathKey) : false;
        }
        #endregion

        /// <summary>
        /// Collects the object's files from both locations, the object-id folder first, using the
        /// same prefix searches as the removal methods.
        /// </summary>
        private IEnumerable<string> GetAllBinaryFiles()
        {
            var allFiles = new List<string>();
            string folderByObjectId = GMDSFunctionalImpl.GetFolderPathFromObjectId(this.mediaObjectId);
            string fullFolder = Path.Combine(dbExtentPath, folderByObjectId);
            string name = GMDSFunctionalImpl.GetPartNameFromObjectId(this.mediaObjectId);
            if (Directory.Exists(fullFolder) && !GMDSFunctionalImpl.IsPathSurpassMaxLength(fullFolder + name))
            {
                string[] folderFiles = Directory.GetFiles(fullFolder, name + "*");
                if ((folderFiles != null) && (folderFiles.Length > 0))
                    allFiles.AddRange(folderFiles);
            }

            {
                string filepath = Path.Combine(this.dbExtentPath, GMDSFunctionalImpl.GetPartPathFromPkandIdObject(this.pkMediaObject, this.mediaObjectId));
                string partfolder = Path.GetDirectoryName(filepath);
                if (Directory.Exists(partfolder))
                {
                    string partName = Path.GetFileName(filepath);
                    string[] partFolderFiles = Directory.GetFiles(partfolder, partName + "*");
                    if ((partFolderFiles != null) && (partFolderFiles.Length > 0))
                        allFiles.AddRange(partFolderFiles);
                }
            }
            return allFiles;
        }

        /// <summary>
        /// Compares the extension, including the leading dot that Path.GetExtension returns, with
        /// each thumbnail key's PropertyName by exact, case-sensitive equality.
        /// </summary>
        private static bool IsThumbnailFile(string file)
        {
            foreach (var key in PropertyKeyFactory.ThumbnailPropertyKeys)
            {
                if (key.PropertyName.Equals(Path.GetExtension(file)))
                    return true;
            }
            return false;
        }
        /// <summary>
        /// Sets the last-write time of the object's files; when not storing, thumbnail files keep
        /// their current time.
        /// </summary>
        public void UpdateBinaryFileModificationTime(DateTime fileModificationTime, bool isStoring)
        {
            // FileInfo throws for times earlier than 1601, so earlier values such as
            // DateTime.MinValue are raised to that bound.
            if (fileModificationTime < minFileTime)
                fileModificationTime = minFileTime;

            var fileList = GetAllBinaryFiles();
            if (!isStoring)
            {
                // The filter is applied lazily: the directory listing is already done, and the
                // thumbnail check runs as the loop enumerates.
                fileList = fileList.Where(file => !IsThumbnailFile(file));
            }

            foreach (string file in fileList)
            {
                try
                {
                    var fileInfo = new FileInfo(file);
                    // The value is applied as UTC whatever its DateTime kind is. An IOException on
                    // one file skips that file and the loop goes on.
                    fileInfo.LastWriteTimeUtc = fileModificationTime;
                }
                catch (IOException) { }
            }
        }

    }
}
