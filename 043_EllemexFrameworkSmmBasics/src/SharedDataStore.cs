/*
 * Saves and loads property containers as one file per SharedObjectId in the shared data directory,
 * guarding writes with a data version number. Each file holds an Int32 data version, then
 * PropertyConverter's Int16 protocol version, then the properties. Retrieve returns the container
 * with the file's data version placed under the SDSDataVersion key. Store requires that same
 * version back and writes it plus one, so a writer holding an older read is refused. Missing files
 * read as null, and corrupt ones are moved aside to a .bk file.
 */
using System;
using System.Globalization;
using System.IO;
using Ellemex.Framework.SmmBasics.Extensions;
using Ellemex.Framework.SmmContracts;
using Ellemex.Framework.Toolkit;

namespace Ellemex.Framework.SmmBasics
{
    class SharedDataStore : ISharedDataStore
    {
        /// <summary>
        /// Version reported when a container carries no data version; Store increments it, so the
        /// first write of a new file stores 0.
        /// </summary>
        private const Int32 freshDataVersion = -1;
        private IPropertyKey dataVersionKey = PropertyKeyFactory.CreateFromCustomKey("SDSDataVersion");

        public SharedDataStore()
        {
        }

        /// <summary>
        /// Runs only if Dispose was not called, because Dispose suppresses finalization; it reports
        /// the missing Dispose through NotDisposedError.
        /// </summary>
        ~SharedDataStore()
        {
            this.NotDisposedError();
        }

        public Int16 Version
        {
            get
            {
                return PropertyConverter.Version;
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Dispose(true) has nothing to release and returns; a call with false reports the missing
        /// Dispose through NotDisposedError.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                return;
            }

            this.NotDisposedError();
        }

        /// <returns>the set or null if no data stored</returns>
        public IPropertyContainer Retrieve(SharedObjectId sharedObjectId)
        {
            if (!Enum.IsDefined(typeof(SharedObjectId), sharedObjectId))
            {
                throw new SharedDataStoreException("invalid shared object id");
            }

            IPropertyContainer container = new PropertyContainer();
            try
            {
                // FileShare.Read lets other readers in at the same time, but opening fails while a
                // Store holds the file, which surfaces as an IOException below.
                using (FileStream inputStream = new FileStream(
                    GetFilename(sharedObjectId), FileMode.Open, FileAccess.Read, FileShare.Read))
                {
                    BinaryReader br = new BinaryReader(inputStream);

                    int dataVersion = br.ReadInt32();
                    Int16 dataProtocolVersion = br.ReadInt16();

                    PropertyConverter.ReadPropertiesFromStream(container, br,
                        dataProtocolVersion, null, null);

                    // The file's version travels with the data so the caller can hand it back to
                    // Store.
                    container.SetInt32(dataVersionKey, dataVersion);
                }
            }
            catch (System.IO.FileNotFoundException)
            {
                // A missing file means nothing was stored yet or it was deleted, so callers get
                // null instead of an exception.
                Logger.WarnFormat("shared object not saved or deleted, filename='{0}'", GetFilename(sharedObjectId));
                container = null;
            }
            catch (FieldAccessException ex)
            {
                throw new SharedDataStoreException("other app is saving the object", ex);
            }
            catch (IOException ex)
            {
                throw new SharedDataStoreException("other app is saving the object", ex);
            }
            catch (SmmDataCorruptException ex)
            {
                // The corrupt file is moved to the .bk name, so later reads find no file and
                // return null instead of failing on it again.
                Logger.WarnFormat("SharedDataStore is corrupted\n{0}", ex.Message);
                SafeRenameSharedDataStore(GetFilename(sharedObjectId));
                container = null;
            }
            return container;
        }

        /// <summary>
        /// save any object
        /// </summary>
        public void Store(SharedObjectId sharedObjectId, IPropertyContainer data)
        {
            if (!Enum.IsDefined(typeof(SharedObjectId), sharedObjectId))
            {
                throw new ArgumentException("illegal sharedObjectId", "sharedObjectId");
            }
            if (data == null)
            {
                throw new ArgumentNullException("data");
            }

            int dataVersion = 0;
            bool dataVersionProvided = TryGetDataVersion(data, out dataVersion);
            
            string dataSharingStoringFilename = GetFilename(sharedObjectId);
            try
            {
                // FileShare.None holds the file exclusively from the version check to the last
                // write, so no other process can write between them. A second writer fails to open
                // and gets the IOException wrapped below.
                using (FileStream outputStream = new FileStream(
                    dataSharingStoringFilename, FileMode.OpenOrCreate,
                    FileAccess.ReadWrite, FileShare.None))
                {
                    // check data version if file is not empty
                    if (outputStream.Length > 4)
                    {
                        // Files of four bytes or fewer are treated as new and overwritten without
                        // any check. Otherwise the stored version must equal the caller's: with
                        // the file at 5, a container from a read at 4 is refused, while a
                        // container at 5 writes 6.
                        BinaryReader checkBinaryReader = new BinaryReader(outputStream);
                        int version = checkBinaryReader.ReadInt32();

                        if (dataVersionProvided)
                        {
                            if (dataVersion != version)
                            {
                                throw new SharedDataStoreException("data was change during last read, reread and compare");
                            }
                        }
                        else
                        {
                            // we dont know if the previous setting should be overwritten
                            // should not happen when using ISharedDataStoreObject
                            throw new SharedDataStoreException("There was same setting before, read it before overwritten");
                        }
                    }

                    // The new version is one above what the caller held, which equals the file's
                    // version whenever the check ran.
                    dataVersion++;
                    // The stream is truncated after writing, so a shorter payload leaves no old
                    // bytes after the new data.
                    outputStream.Seek(0, SeekOrigin.Begin);
                    BinaryWriter binaryWriter = new BinaryWriter(outputStream);

                    // version number first to detect changes
                    binaryWriter.Write(dataVersion);
                    binaryWriter.Write(PropertyConverter.Version);
                    PropertyConverter.WritePropertiesToStream(data, binaryWriter);
                    binaryWriter.Flush();
                    outputStream.SetLength(outputStream.Position);
                    
                    // update version when we know it has succeed
                    data.SetInt32(dataVersionKey, dataVersion);
                }
            }
            catch (System.IO.IOException ex)
            {
                // Any IOException here, such as a sharing violation while another process holds
                // the file, is rethrown as SharedDataStoreException with the file name.
                throw new SharedDataStoreException(
                    String.Format(CultureInfo.InvariantCulture,
                    "cannot open file '{0}', another application must storing same object now", dataSharingStoringFilename), ex);
            }
        }

        public void Delete(SharedObjectId sharedObjectId)
        {
            if (!Enum.IsDefined(typeof(SharedObjectId), sharedObjectId))
            {
                throw new SharedDataStoreException("invalid shared object id");
            }
            string path = GetFilename(sharedObjectId);
            // A missing file is not an error, so deleting twice is harmless.
            if(File.Exists(path))
            {
                File.Delete(path);
            }
        }

        /// <summary>
        /// for usage in subclasses
        /// </summary>
        public void SetDataVersion(IPropertyContainer data, Int32 dataVersion)
        {
            if (data == null)
            {
                throw new ArgumentNullException("data");
            }
            data.SetInt32(dataVersionKey, dataVersion);
        }

        /// <summary>
        /// for usage in subclasses
        /// returns false if no dataVersion is available
        /// </summary>
        public bool TryGetDataVersion(IPropertyContainer data, out Int32 dataVersion)
        {
            bool result = false;
            // The result is -1 with false returned when data is null or lacks the key.
            dataVersion = freshDataVersion;
            if (data != null && data.HasProperty(dataVersionKey))
            {
                dataVersion = data.GetInt32(dataVersionKey);
                result = true;
            }
            return result;
        }

        private static string GetFilename(SharedObjectId sharedObjectId)
        {
            // Example: SharedObjectId.RecentFilesList maps to RecentFilesList.sds in
            // DefaultSettings.BaseDirectoryForSharedData.
            string path = System.IO.Path.Combine(
                DefaultSettings.BaseDirectoryForSharedData,
                sharedObjectId.ToString()) + ".sds";
            return path;
        }

        private static void SafeRenameSharedDataStore(string path)
        {
            try
            {
                if (File.Exists(path))
                {
                    // Example: RecentFilesList.sds becomes RecentFilesList.bk in the same folder.
                    // An older backup is deleted first because File.Move fails when the target
                    // exists.
                    string renamedPath = Path.Combine(Path.GetDirectoryName(path),
                        Path.GetFileNameWithoutExtension(path) + ".bk");

                    if (File.Exists(renamedPath))
                    {
                        File.Delete(renamedPath);
                    }
                    File.Move(path, renamedPath);
                }
            }
            catch (Exception ex)
            {
                Logger.WarnFormat("error renaming broken shared data storing file: " + ex.ToString());
                // IO-related failures are only logged, leaving the caller's null result in place;
                // any other exception is rethrown.
                if (!ex.IsIORelatedException())
                {
                    throw;
                }
            }
        }
    }
}
