/*
 * Maps media paths to object ids made of a folder row id plus a base name, and maps ids back to
 * paths, using a database reached through PathMapperData. Every public operation runs inside a
 * PathMapperLock built from a named mutex, so every instance opens the same mutex. The lock is
 * passed down so that lookups which must add a volume or folder row can begin a transaction first.
 * Rename and Move resolve both ids, store the pair as a history row and broadcast a change
 * message. Folder renames, moves and deletes instead rewrite or remove folder rows in place. The
 * history can be read back by index range through the test and COM members.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using System.Threading;
using Ellemex.Framework.SmmBasics;
using Ellemex.Framework.SmmContracts;

namespace Ellemex.Framework.ObjectIdPathMapper
{
    /// <summary>
    /// MEF exports one shared instance per container under IObjectIdPathMapper.
    /// </summary>
    [Export(typeof(IObjectIdPathMapper))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class PathMapper : IObjectIdPathMapper, ITestObjectIdPathMapper, IDisposable
    {
        /// <summary>
        /// Because of AllowDefault, databasePath is null when no value is exported, and
        /// PathMapperData then uses its default location. ipcListener is not checked here and may
        /// be null; broadcasts are skipped in that case.
        /// </summary>
        [ImportingConstructor]
        public PathMapper([Import("SmmConfiguration.OipmDatabasePath", AllowDefault = true)]string databasePath, ISimpleIpc ipcListener)
        {
            this.ipcListener = ipcListener;

            data = new PathMapperData(databasePath);
            // Created without initial ownership under a fixed name, so every instance opens the
            // same mutex, and each call hands it to a new PathMapperLock.
            mutex = new Mutex(false, "PathMapper_Mutex_D9D6C0EC-4800-4bc0-9CF4-645BD9B7D3DF");
        }

        #region IOipmManager

        /// <summary>
        /// Resolves a single path under one lock, adding volume and folder rows when they are
        /// unknown. It returns null only when a lookup still yields -1.
        /// </summary>
        public MediaObjectId GetObjectId(IMediaPath mediaPath)
        {
            if (mediaPath == null)
                throw new ArgumentNullException("mediaPath");

            if (mediaPath.Volume == null)
                throw new ArgumentException("Volume is null", "mediaPath");

            MediaObjectId id = null;

            using (PathMapperLock pmLock = new PathMapperLock(this.mutex, data, false))
            {
                id = GetObjectIdInternal(mediaPath, pmLock);
            }

            return id;
        }

        /// <summary>
        /// Builds an id without touching the database or the lock. The folder id is taken as given
        /// and only the base name is normalized, so the folder need not be stored yet.
        /// </summary>
        public MediaObjectId GetObjectIdFromWindowsBaseName(long folderId, string unnormalizedBaseName)
        {
            string baseName = MediaPath.NormalizeWindowsPath(unnormalizedBaseName, false);
            MediaObjectId id = new MediaObjectId(folderId, baseName);

            return id;
        }

        public MediaObjectId GetObjectIdFromBaseName(long folderId, string baseName, bool isBaseNameEscaped)
        {
            string normalizedBaseName = null;
            // Percent-escaped names are unescaped before normalizing; for example "a%20b.jpg"
            // becomes "a b.jpg" and then yields the same id as the Windows variant.
            if (isBaseNameEscaped)
                baseName = Uri.UnescapeDataString(baseName);

            normalizedBaseName = MediaPath.NormalizeWindowsPath(baseName, false);
            MediaObjectId id = new MediaObjectId(folderId, normalizedBaseName);

            return id;
        }

        /// <summary>
        /// Gets the object Id (media object Id)
        /// </summary>
        private MediaObjectId GetObjectIdInternal(IMediaPath mediaPath, PathMapperLock pmLock)
        {
            // The volume is resolved first, then the folder. A directory uses its own path on the
            // volume, while a file uses its containing directory.
            long volumeId = data.GetVolumeId(mediaPath.Volume, pmLock);
            if (volumeId == -1)
                return null;
            long folderId = data.GetFolderId(volumeId, mediaPath.IsDirectory ? mediaPath.PathOnVolume : mediaPath.DirectoryName, pmLock);
            if (folderId == -1)
                return null;

            // Directories get an empty base name. For example, the file \A\b.jpg gives (id of \A,
            // "b.jpg") and the directory \A gives (id of \A, "").
            MediaObjectId id = new MediaObjectId(
                folderId,
                mediaPath.IsDirectory ? string.Empty : mediaPath.BaseName);

            return id;
        }

        /// <summary>
        /// The whole input is enumerated under one lock, and the result is filled before it is
        /// returned, so it is not lazy. Results follow input order and may contain null. A null
        /// path or volume aborts with PathMapperException partway through, after earlier items may
        /// already have added rows.
        /// </summary>
        public IEnumerable<MediaObjectId> GetObjectIds(IEnumerable<IMediaPath> mediaPathCollection)
        {
            if (mediaPathCollection == null)
                throw new ArgumentNullException("mediaPathCollection");

            MediaObjectIdCollection list = new MediaObjectIdCollection();

            using (PathMapperLock pmLock = new PathMapperLock(mutex, data, false))
            {
                foreach (var mediaPath in mediaPathCollection)
                {
                    if (mediaPath == null)
                        throw new PathMapperException("Media path is null");
                    if (mediaPath.Volume == null)
                        throw new PathMapperException("Volume is null");

                    MediaObjectId id = GetObjectIdInternal(mediaPath, pmLock);
                    list.Add(id);
                }
            }

            return list;
        }

        /// <summary>
        /// Works as the inverse of GetObjectId. It reads the folder's serialized volume descriptor
        /// and path, rebuilds the folder path, and appends the base name when there is one; an
        /// empty base name yields the folder itself.
        /// </summary>
        public IMediaPath GetPathToObject(MediaObjectId mediaObjectId)
        {
            if (mediaObjectId == null)
                throw new ArgumentNullException("mediaObjectId");

            MediaPath path = null;

            using (PathMapperLock pmLock = new PathMapperLock(mutex, data, false))
            {
                long folderId = mediaObjectId.FolderId;
                string fileName = mediaObjectId.BaseName;

                string vd;
                string vp;
                data.GetFolderData(folderId, out vd, out vp);

                MediaPath newPath = new MediaPath(VolumeDescriptor.Deserialize(vd), vp, true);
                if (!string.IsNullOrEmpty(fileName))
                    newPath.Append(fileName, false);

                path = newPath;
            }

            return path;
        }

        /// <summary>
        /// Files only. The volumes must compare PerfectMatch or ProbableMatch and the directories must
        /// match ignoring case, so only the base name may differ. Both identifiers are resolved,
        /// creating rows if needed, before the change is recorded.
        /// </summary>
        public IMediaObjectIdChange Rename(IMediaPath oldMediaPath, IMediaPath newMediaPath)
        {
            if (oldMediaPath == null)
                throw new ArgumentNullException("oldMediaPath");

            if (newMediaPath == null)
                throw new ArgumentNullException("newMediaPath");

            if (oldMediaPath.Volume == null)
                throw new ArgumentException("Volume is null", "oldMediaPath");
            if (newMediaPath.Volume == null)
                throw new ArgumentException("Volume is null", "newMediaPath");

            if (newMediaPath.IsDirectory)
                throw new ArgumentException("Directory is not allowed", "newMediaPath");
            if (oldMediaPath.IsDirectory)
                throw new ArgumentException("Directory is not allowed", "oldMediaPath");


            IMediaObjectIdChange result = null;

            // This lock is taken with true. The checks, both id resolutions, the history write and
            // the broadcast all happen before it is released.
            using (PathMapperLock pmLock = new PathMapperLock(this.mutex, data, true))
            {
                MatchingScore matchingVolume = oldMediaPath.Volume.CompareTo(newMediaPath.Volume);
                bool safe = (matchingVolume == MatchingScore.PerfectMatch ||
                                matchingVolume == MatchingScore.ProbableMatch);
                if (!safe)
                    throw new PathMapperException("Volumes are not equal");

                if (!oldMediaPath.DirectoryName.Equals(newMediaPath.DirectoryName, StringComparison.OrdinalIgnoreCase))
                    throw new PathMapperException("Paths are not equal");

                MediaObjectId oldValue, newValue;
                {
                    // For example, renaming \A\a.jpg to \A\b.jpg records the id of a.jpg in folder
                    // \A as the old value and the id of b.jpg in folder \A as the new value.
                    // Either value may be null if a lookup yields -1.
                    oldValue = GetObjectIdInternal(oldMediaPath, pmLock);
                    newValue = GetObjectIdInternal(newMediaPath, pmLock);
                }

                result = new MediaObjectIdChange
                {
                    OldValue = oldValue,
                    NewValue = newValue,
                    Timestamp = DateTime.UtcNow,
                };

                // Both ids are stored as strings; GetChangesBetweenIndexes parses them back.
                data.AddMediaObjectIdChange(result);

                // The broadcast is sent only after the history row is written, while the lock is
                // still held.
                if (this.ipcListener != null)
                    this.ipcListener.Broadcast(SimpleIpcMessage.ObjectIdChanged);
            }

            return result;
        }

        /// <summary>
        /// Accepts files only, with the same base name ignoring case. Volumes of any matching score
        /// are allowed, and the new path's volume is looked up or added like any other.
        /// </summary>
        public IMediaObjectIdChange Move(IMediaPath oldMediaPath, IMediaPath newMediaPath)
        {
            if (oldMediaPath == null)
                throw new ArgumentNullException("oldMediaPath");

            if (newMediaPath == null)
                throw new ArgumentNullException("newMediaPath");

            if (oldMediaPath.Volume == null)
                throw new ArgumentException("Volume is null", "oldMediaPath");
            if (newMediaPath.Volume == null)
                throw new ArgumentException("Volume is null", "newMediaPath");

            if (newMediaPath.IsDirectory)
                throw new ArgumentException("Directory is not allowed", "newMediaPath");
            if (oldMediaPath.IsDirectory)
                throw new ArgumentException("Directory is not allowed", "oldMediaPath");

            IMediaObjectIdChange result = null;

            using (PathMapperLock pmLock = new PathMapperLock(this.mutex, data, true))
            {
                MatchingScore matchingVolume = oldMediaPath.Volume.CompareTo(newMediaPath.Volume);
                // A move is rejected only when both the directory and the volume (PerfectMatch) match.
                // The same directory on a ProbableMatch volume is still accepted.
                if (oldMediaPath.DirectoryName.Equals(newMediaPath.DirectoryName, StringComparison.OrdinalIgnoreCase) && matchingVolume == MatchingScore.PerfectMatch)
                    throw new PathMapperException("Paths are equal");

                if (!oldMediaPath.BaseName.Equals(newMediaPath.BaseName, StringComparison.OrdinalIgnoreCase))
                    throw new ArgumentException("File names are not equal");

                MediaObjectId oldValue, newValue;
                {
                    // For example, moving \A\x.jpg to \B\x.jpg yields ids for folder \A and folder
                    // \B with the same base name; the \B folder row is added if it is unknown.
                    oldValue = GetObjectIdInternal(oldMediaPath, pmLock);
                    newValue = GetObjectIdInternal(newMediaPath, pmLock);
                }

                result = new MediaObjectIdChange
                {
                    OldValue = oldValue,
                    NewValue = newValue,
                    Timestamp = DateTime.UtcNow,
                };

                data.AddMediaObjectIdChange(result);
                
                if (this.ipcListener != null)
                    this.ipcListener.Broadcast(SimpleIpcMessage.ObjectIdChanged);
            }

            return result;
        }

        /// <summary>
        /// Rewrites the stored paths of the folder and its stored descendants on the same volume
        /// while keeping their folder ids. Object ids already issued for files inside therefore
        /// resolve to the new location through GetPathToObject. No history row is written and
        /// nothing is broadcast.
        /// </summary>
        public void RenameFolder(IMediaPath oldPath, IMediaPath newPath)
        {
            if (oldPath == null)
                throw new ArgumentNullException("oldPath");

            if (newPath == null)
                throw new ArgumentNullException("newPath");

            if (oldPath.Volume == null)
                throw new ArgumentException("Volume is null", "oldPath");
            if (newPath.Volume == null)
                throw new ArgumentException("Volume is null", "newPath");
            
            if (!oldPath.IsDirectory)
                throw new ArgumentException("Not a directory", "oldPath");
            if (!newPath.IsDirectory)
                throw new ArgumentException("Not a directory", "newPath");

            using (PathMapperLock pmLock = new PathMapperLock(this.mutex, data, true))
            {
                MatchingScore matchingVolume = oldPath.Volume.CompareTo(newPath.Volume);
                bool safe = (matchingVolume == MatchingScore.PerfectMatch ||
                                matchingVolume == MatchingScore.ProbableMatch);
                if (!safe)
                    throw new PathMapperException("Volumes are not equal");

                // Passing the ProbableMatch check above is not enough: a stored volume must
                // compare PerfectMatch here, or the call fails.
                long oldVolumeId = data.FindVolumeId(oldPath.Volume);
                if (oldVolumeId == -1)
                    throw new PathMapperException("Unknown volume");

                // The target is checked on the old volume id, because the rewritten rows stay on
                // that volume.
                long folderId = data.FindFolderId(oldVolumeId, newPath.PathOnVolume);
                if (folderId != -1)
                    throw new PathMapperException("Target folder already exists");

                var folderItemList = data.GetFoldersForVolumeId(oldVolumeId);

                foreach (var folderItem in folderItemList)
                {
                    var path = new MediaPath(oldPath.Volume, folderItem.FolderPath, true);
                    // The ancestor test selects descendants, and the PerfectMatch test selects the
                    // folder itself.
                    if (oldPath.IsAncestorOf(path) || oldPath.CompareTo(path) == MatchingScore.PerfectMatch)
                    {
                        // Example: old "\A", new "\B", stored "\A\x" becomes "\B\x".
                        // Only the leading part is replaced, and its case is ignored.
                        string newFolderPath = ReplacePathPrefix(folderItem.FolderPath, oldPath.PathOnVolume, newPath.PathOnVolume);
                        // Each row keeps its own volume id; only the path changes.
                        data.UpdateFolder(folderItem.FolderId, folderItem.VolumeId, newFolderPath);
                    }
                }
            }
        }

        /// <summary>
        /// Works like RenameFolder but can cross volumes. Rows of the folder and its stored
        /// descendants keep their folder ids and receive the new path and the new volume id. The
        /// two volumes are not compared, and no history row or broadcast is produced.
        /// </summary>
        public void MoveFolder(IMediaPath oldPath, IMediaPath newPath)
        {
            if (oldPath == null)
                throw new ArgumentNullException("oldPath");

            if (newPath == null)
                throw new ArgumentNullException("newPath");

            if (oldPath.Volume == null)
                throw new ArgumentException("Volume is null", "oldPath");
            if (newPath.Volume == null)
                throw new ArgumentException("Volume is null", "newPath");

            if (!oldPath.IsDirectory)
                throw new ArgumentException("Not a directory", "oldPath");
            if (!newPath.IsDirectory)
                throw new ArgumentException("Not a directory", "newPath");

            using (PathMapperLock pmLock = new PathMapperLock(this.mutex, data, true))
            {
                // The target volume is get-or-add and is resolved first. The old volume, by
                // contrast, must already be stored with a PerfectMatch.
                long newVolumeId = data.GetVolumeId(newPath.Volume, pmLock);
                long oldVolumeId = data.FindVolumeId(oldPath.Volume);
                if (oldVolumeId == -1)
                    throw new PathMapperException("Unknown volume");

                // The target is checked on the new volume, where the rows will live.
                long folderId = data.FindFolderId(newVolumeId, newPath.PathOnVolume);
                if (folderId != -1)
                    throw new PathMapperException("Target folder already exists");

                var folderItemList = data.GetFoldersForVolumeId(oldVolumeId);

                foreach (var folderItem in folderItemList)
                {
                    var path = new MediaPath(oldPath.Volume, folderItem.FolderPath, true);

                    if (oldPath.IsAncestorOf(path) || oldPath.CompareTo(path) == MatchingScore.PerfectMatch)
                    {
                        string newFolderPath = ReplacePathPrefix(folderItem.FolderPath, oldPath.PathOnVolume, newPath.PathOnVolume);
                        // Unlike RenameFolder, every matching row is reassigned to newVolumeId.
                        data.UpdateFolder(folderItem.FolderId, newVolumeId, newFolderPath);
                    }
                }
            }
        }

        /// <summary>
        /// Removes the rows of the folder and all its stored descendants. If no stored volume
        /// compares PerfectMatch, nothing happens and no error is raised.
        /// </summary>
        public void DeleteFolder(IMediaPath path)
        {
            if (path == null)
                throw new ArgumentNullException("path");

            if (path.Volume == null)
                throw new ArgumentException("Volume is null", "path");

            if (!path.IsDirectory)
                throw new ArgumentException("Not a directory", "path");
           
            using (PathMapperLock pmLock = new PathMapperLock(this.mutex, data, true))
            {
                long volumeId = data.FindVolumeId(path.Volume);
                if (volumeId != -1)
                {
                    // The list is fetched once, before any row is deleted, so the deletions do not
                    // affect the loop.
                    var folderItemList = data.GetFoldersForVolumeId(volumeId);

                    foreach (var folderItem in folderItemList)
                    {
                        var entryPath = new MediaPath(path.Volume, folderItem.FolderPath, true);
                        if (path.IsAncestorOf(entryPath) || path.CompareTo(entryPath) == MatchingScore.PerfectMatch)
                        {
                            // Each row is removed using its own stored volume id and folder id.
                            data.DeleteFolder(folderItem.VolumeId, folderItem.FolderId);
                        }
                    }
                }
            }
        }

        #endregion

        #region ITestOipmManager

        /// <summary>
        /// Reads the newest history index under a lock taken with false. Callers can keep this
        /// value and later request the changes after it by index range.
        /// </summary>
        public long LastChangeIndex
        {
            get
            {
                long index = -1;

                using (PathMapperLock pmLock = new PathMapperLock(this.mutex, data, false))
                {
                    index = data.GetLastIndex();
                }

                return index;
            }
        }

        /// <summary>
        /// Reads the history rows for the range and turns each into a change that carries its row
        /// id as Index, rebuilding both ids from their stored strings. ToList runs the conversion
        /// before the lock is released, so callers receive a finished list.
        /// </summary>
        public IEnumerable<IMediaObjectIdChange> GetChangesBetweenIndexes(long firstIndex, long lastIndex)
        {
            IEnumerable<IMediaObjectIdChange> list = new List<IMediaObjectIdChange>();

            using (PathMapperLock pmLock = new PathMapperLock(this.mutex, data, false))
            {
                var all = data.GetHistory(firstIndex, lastIndex);

                list = all.Select(item => (IMediaObjectIdChange)new MediaObjectIdChange
                {
                    Index = item.Id,
                    OldValue = new MediaObjectId(item.OldOID),
                    NewValue = new MediaObjectId(item.NewOID),
                    Timestamp = item.Timestamp
                }).ToList();
            }

            return list;
        }

        /// <summary>
        /// Clears the stored data under a lock taken with true, as the other mutating calls do.
        /// </summary>
        public void ClearDatabase()
        {
            using (PathMapperLock pmLock = new PathMapperLock(this.mutex, data, true))
            {
                data.ClearDatabase();
            }
        }

        #endregion


        #region IDisposable

        private bool disposed = false;

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// With disposing true, it disposes the data layer and closes the mutex, setting both to
        /// null. When called from the finalizer, it only sets the flag and leaves managed objects
        /// alone.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            try
            {
                if (!this.disposed)
                {
                    if (disposing)
                    {
                        if (data != null)
                        {
                            data.Dispose();
                            data = null;
                        }
                        if (mutex != null)
                        {
                            mutex.Close();
                            mutex = null;
                        }
                    }
                }
            }
            finally
            {
                // Set in finally, so even if data.Dispose throws, the instance counts as disposed
                // and a second call does nothing.
                this.disposed = true;
            }
        }

        /// <summary>
        /// Calls Dispose(false), which releases nothing by itself.
        /// </summary>
        ~PathMapper()
        {
            Dispose(false);
        }

        #endregion

        /// <summary>
        /// Acts as a non-generic bridge. OfType drops items that are not IMediaPath, nulls
        /// included, so those items are skipped instead of tripping the null check in GetObjectIds.
        /// A null collection makes OfType throw ArgumentNullException.
        /// </summary>
        public IEnumerable ComGetObjectIds(IEnumerable mediaPathCollection)
        {
            return GetObjectIds(mediaPathCollection.OfType<IMediaPath>());
        }

        /// <summary>
        /// Returns the same finished list as a non-generic sequence.
        /// </summary>
        public IEnumerable ComGetChangesBetweenIndexes(long firstIndex, long lastIndex)
        {
            return GetChangesBetweenIndexes(firstIndex, lastIndex);
        }

        /// <summary>
        /// Null when the constructor received null.
        /// </summary>
        public ISimpleIpc SimpleIpc { get { return this.ipcListener; } }

        /// <summary>
        /// Swaps a leading prefix that is compared ignoring case and keeps the rest as stored. For
        /// example, ("\Photos\Trip", "\photos", "\Pics") gives "\Pics\Trip". A path without the
        /// prefix is returned unchanged.
        /// </summary>
        private static string ReplacePathPrefix(string folderPath, string oldPrefix, string newPrefix)
        {
            if (!folderPath.StartsWith(oldPrefix, StringComparison.OrdinalIgnoreCase))
                return folderPath;
            return newPrefix + folderPath.Substring(oldPrefix.Length);
        }

        #region Fields

        /// <summary>
        /// data and mutex are created in the constructor and set to null by Dispose; ipcListener is
        /// kept as injected.
        /// </summary>
        private PathMapperData data = null;
        private ISimpleIpc ipcListener;
        private Mutex mutex;

        #endregion


    }
}
