/*
 * Sits between PathMapper and the PathMapperDatebase store. It turns volume descriptors and folder
 * paths into numeric row ids and forwards the history, folder update, delete and clear calls. The
 * get-or-add lookups take the caller's PathMapperLock and call its BeginTransaction only just
 * before inserting, so pure reads start no transaction. The find lookups only read. Volumes are
 * matched by deserializing each stored descriptor and comparing it with the given one.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Ellemex.Framework.SmmBasics;
using Ellemex.Framework.SmmContracts;

namespace Ellemex.Framework.ObjectIdPathMapper
{
    internal class PathMapperData : IDisposable, ITransaction
    {
        /// <summary>
        /// With no path, the store is PathMapper.db in the shared data directory; for a given path,
        /// its directory is created first.
        /// </summary>
        public PathMapperData(string databasePath)
        {
            if (databasePath == null)
            {
                string dir = Path.Combine(DefaultSettings.BaseDirectoryForSharedData, @"PathMapper.db");
                this.database = new PathMapperDatebase(dir);
            }
            else
            {
                Directory.CreateDirectory(Path.GetDirectoryName(databasePath));
                this.database = new PathMapperDatebase(databasePath);
            }
        }

        /// <summary>
        /// The first stored volume matching PerfectMatch, ProbableMatch or MightMatch wins, so row order
        /// decides among several candidates. Descriptors that fail to deserialize are skipped. On a
        /// miss, the transaction is begun before the volume is added.
        /// </summary>
        public long GetVolumeId(IVolumeDescriptor volume, PathMapperLock pmLock)
        {
            long id = -1;

            var all = this.database.GetVolumes();
            foreach (var volItem in all)
            {
                // Every stored volume is deserialized and compared on each call, so the cost grows
                // with the number of stored volumes.
                VolumeDescriptor v = VolumeDescriptor.Deserialize(volItem.VolumeDescriptor);
                if (v != null)
                {
                    MatchingScore scor = v.CompareTo(volume);
                    if (scor == MatchingScore.PerfectMatch || scor == MatchingScore.ProbableMatch || scor == MatchingScore.MightMatch)
                    {
                        id = volItem.VolumeId;
                        break;
                    }
                }
            }

            // When nothing matched, the given descriptor itself is serialized and stored, and the
            // new row id is returned.
            if (id == -1)
            {
                pmLock.BeginTransaction();
                id = database.AddVolume(volume.Serialize());
            }

            return id;
        }

        /// <summary>
        /// Read-only lookup: only a PerfectMatch counts, it never inserts, and it returns -1 when
        /// nothing matches.
        /// </summary>
        public long FindVolumeId(IVolumeDescriptor volume)
        {
            long id = -1;

            var all = this.database.GetVolumes();
            foreach (var volItem in all)
            {
                VolumeDescriptor v = VolumeDescriptor.Deserialize(volItem.VolumeDescriptor);
                if (v != null)
                {
                    MatchingScore scor = v.CompareTo(volume);
                    if (scor == MatchingScore.PerfectMatch)
                    {
                        id = volItem.VolumeId;
                        break;
                    }
                }
            }

            return id;
        }

        /// <summary>
        /// Get-or-add for a folder path on a volume; the transaction is begun only when the row is
        /// missing.
        /// </summary>
        public long GetFolderId(long volumeId, string path, PathMapperLock pmLock)
        {
            long folderId = this.database.GetFolderId(volumeId, path);
            if (folderId == -1)
            {
                pmLock.BeginTransaction();

                try
                {
                    folderId = this.database.AddPath(volumeId, path);
                }
                catch (System.Data.Common.DbException ex)
                {
                    // A constraint violation on insert is taken to mean the row now exists, so it
                    // is read again instead of failing. Any other database error propagates.
                    if (PathMapperDatebase.IsConstraintViolationException(ex))
                    {
                        folderId = this.database.GetFolderId(volumeId, path);
                    }
                    else
                    {
                        throw;
                    }
                }
            }

            return folderId;
        }

        /// <summary>
        /// Read-only lookup; PathMapper treats -1 as not found.
        /// </summary>
        public long FindFolderId(long volumeId, string path)
        {
            return this.database.GetFolderId(volumeId, path);
        }

        /// <summary>
        /// Performs two reads. The folder row gives its volume id and path, and that volume id then
        /// gives the serialized descriptor.
        /// </summary>
        public void GetFolderData(long folderId, out string volumeDescriptor, out string path)
        {
            long volumeId;
            this.database.GetFolderData(folderId, out volumeId, out path);
            this.database.GetVolumeData(volumeId, out volumeDescriptor);
        }

        public List<FolderItem> GetFoldersForVolumeId(long volumeId)
        {
            return this.database.GetFoldersForVolumeId(volumeId);
        }

        public void AddMediaObjectIdChange(IMediaObjectIdChange param)
        {
            // Ids are stored in their ToString form; PathMapper rebuilds them with the
            // MediaObjectId string constructor.
            this.database.AddHistory(param.OldValue.ToString(), param.NewValue.ToString(), param.Timestamp);
        }

        public List<HistoryItem> GetHistory(long firstIndex, long lastIndex)
        {
            return this.database.GetHistory(firstIndex, lastIndex);
        }

        /// <summary>
        /// Overwrites both the volume id and the path of an existing row, which is how folder
        /// renames and moves keep folder ids unchanged.
        /// </summary>
        public void UpdateFolder(long folderId, long volumeId, string path)
        {
            this.database.UpdateFolder(folderId, volumeId, path);
        }

        public void DeleteFolder(long volumeId, long folderId)
        {
            this.database.DeleteFolder(volumeId, folderId);
        }

        public void ClearDatabase()
        {
            this.database.ClearDatabase();
        }

        public long GetLastIndex()
        {
            return this.database.GetLastIndex();
        }

        #region IDisposable Members

        private bool disposed = false;

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Disposes the store only when disposing is true; the disposed flag is set in finally so
        /// repeat calls do nothing.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            try
            {
                if (!this.disposed)
                {
                    if (disposing)
                    {
                        if (this.database != null)
                        {
                            this.database.Dispose();
                            this.database = null;
                        }
                    }
                }
            }
            finally
            {
                this.disposed = true;
            }
        }


        #endregion

        #region ITransaction Members

        /// <summary>
        /// Forwarded to the store.
        /// </summary>
        public void BeginTransaction()
        {
            this.database.BeginTransaction();
        }

        public void CommitTransaction()
        {
            this.database.CommitTransaction();
        }

        #endregion


        #region Fields

        private PathMapperDatebase database;

        #endregion
    }
}
