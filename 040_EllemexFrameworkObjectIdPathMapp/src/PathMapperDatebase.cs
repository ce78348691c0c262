/*
 * Keeps the path mapper's tables in one SQLite file, which the constructor opens and creates the
 * tables in if they are missing. Every command is built by CreateCommand, which attaches the
 * current transaction, so calls between BeginTransaction and CommitTransaction run inside it;
 * outside a transaction, each statement commits on its own. Volumes get their ids from AddVolume,
 * and folders belong to a volume by VolumeId. History records pairs of object ids, and its row ids
 * serve as the change indexes for GetHistory and GetLastIndex.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Data.SQLite;
using Ellemex.Framework.SmmBasics;

namespace Ellemex.Framework.ObjectIdPathMapper
{
    /// <summary>
    /// The SQLite file behind the path mapper: the known volumes, the folders stored per volume and
    /// the history of object id changes. Folder paths compare without case, like the rest of the
    /// mapper. One connection stays open; at most one transaction runs on it at a time.
    /// </summary>
    internal class PathMapperDatebase : IDisposable
    {
        /// <summary>
        /// IF NOT EXISTS lets an existing file be opened without losing its data. NOCASE on
        /// FolderPath makes both the UNIQUE pair and equality lookups ignore ASCII case, so
        /// "C:\Data" and "c:\data" on the same volume are one folder.
        /// </summary>
        private const string createTablesSql =
            "CREATE TABLE IF NOT EXISTS Volume (" +
            " VolumeId INTEGER PRIMARY KEY AUTOINCREMENT," +
            " VolumeDescriptor TEXT NOT NULL);" +
            "CREATE TABLE IF NOT EXISTS Folder (" +
            " FolderId INTEGER PRIMARY KEY AUTOINCREMENT," +
            " VolumeId INTEGER NOT NULL," +
            " FolderPath TEXT NOT NULL COLLATE NOCASE," +
            " UNIQUE (VolumeId, FolderPath));" +
            "CREATE TABLE IF NOT EXISTS History (" +
            " Id INTEGER PRIMARY KEY AUTOINCREMENT," +
            " OldOID TEXT NOT NULL," +
            " NewOID TEXT NOT NULL," +
            " Timestamp INTEGER NOT NULL);";

        private SQLiteConnection connection;
        /// <summary>
        /// Null when no transaction is open; CreateCommand copies it into each command.
        /// </summary>
        private SQLiteTransaction transaction;

        public PathMapperDatebase(string databasePath)
        {
            var builder = new SQLiteConnectionStringBuilder { DataSource = databasePath };
            connection = new SQLiteConnection(builder.ConnectionString);
            connection.Open();

            using (var cmd = CreateCommand(createTablesSql))
            {
                cmd.ExecuteNonQuery();
            }
        }

        public List<VolumeItem> GetVolumes()
        {
            var list = new List<VolumeItem>();
            using (var cmd = CreateCommand("SELECT VolumeId, VolumeDescriptor FROM Volume ORDER BY VolumeId"))
            using (var reader = cmd.ExecuteReader())
            {
                while (reader.Read())
                {
                    list.Add(new VolumeItem { VolumeId = reader.GetInt64(0), VolumeDescriptor = reader.GetString(1) });
                }
            }
            return list;
        }

        public long AddVolume(string volumeDescriptor)
        {
            using (var cmd = CreateCommand("INSERT INTO Volume (VolumeDescriptor) VALUES (@VolumeDescriptor)"))
            {
                cmd.Parameters.AddWithValue("@VolumeDescriptor", volumeDescriptor);
                cmd.ExecuteNonQuery();
            }
            // LastInsertRowId is kept per connection, so it is the VolumeId of the row just
            // inserted as long as no other insert runs on this connection in between.
            return connection.LastInsertRowId;
        }

        public void GetVolumeData(long volumeId, out string volumeDescriptor)
        {
            using (var cmd = CreateCommand("SELECT VolumeDescriptor FROM Volume WHERE VolumeId = @VolumeId"))
            {
                cmd.Parameters.AddWithValue("@VolumeId", volumeId);
                // ExecuteScalar yields null when no row matches, and that null becomes the
                // exception below.
                volumeDescriptor = cmd.ExecuteScalar() as string;
            }
            if (volumeDescriptor == null)
                throw new PathMapperException("Unknown volume");
        }

        /// <summary>
        /// Returns -1 when the volume has no folder row for the path.
        /// </summary>
        public long GetFolderId(long volumeId, string path)
        {
            using (var cmd = CreateCommand("SELECT FolderId FROM Folder WHERE VolumeId = @VolumeId AND FolderPath = @FolderPath"))
            {
                cmd.Parameters.AddWithValue("@VolumeId", volumeId);
                cmd.Parameters.AddWithValue("@FolderPath", path);
                object result = cmd.ExecuteScalar();
                // SQLite returns INTEGER columns as Int64, so the unboxing cast holds. -1 cannot
                // clash with a real id, since AUTOINCREMENT ids start at 1.
                return result == null ? -1 : (long)result;
            }
        }

        /// <summary>
        /// Throws a constraint violation when the volume already has a row for the path.
        /// </summary>
        public long AddPath(long volumeId, string path)
        {
            using (var cmd = CreateCommand("INSERT INTO Folder (VolumeId, FolderPath) VALUES (@VolumeId, @FolderPath)"))
            {
                cmd.Parameters.AddWithValue("@VolumeId", volumeId);
                cmd.Parameters.AddWithValue("@FolderPath", path);
                // A path already stored for this volume, in any ASCII case, makes this insert
                // fail; IsConstraintViolationException recognizes that error.
                cmd.ExecuteNonQuery();
            }
            return connection.LastInsertRowId;
        }

        public void GetFolderData(long folderId, out long volumeId, out string path)
        {
            using (var cmd = CreateCommand("SELECT VolumeId, FolderPath FROM Folder WHERE FolderId = @FolderId"))
            {
                cmd.Parameters.AddWithValue("@FolderId", folderId);
                using (var reader = cmd.ExecuteReader())
                {
                    // An unknown id throws instead of returning defaults, so callers never see
                    // unset out values.
                    if (!reader.Read())
                        throw new PathMapperException("Unknown folder");
                    volumeId = reader.GetInt64(0);
                    path = reader.GetString(1);
                }
            }
        }

        public List<FolderItem> GetFoldersForVolumeId(long volumeId)
        {
            var list = new List<FolderItem>();
            using (var cmd = CreateCommand("SELECT FolderId, VolumeId, FolderPath FROM Folder WHERE VolumeId = @VolumeId ORDER BY FolderId"))
            {
                cmd.Parameters.AddWithValue("@VolumeId", volumeId);
                using (var reader = cmd.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        list.Add(new FolderItem { FolderId = reader.GetInt64(0), VolumeId = reader.GetInt64(1), FolderPath = reader.GetString(2) });
                    }
                }
            }
            return list;
        }

        public void UpdateFolder(long folderId, long volumeId, string path)
        {
            // This can move a folder to another volume. Moving onto a path the target volume
            // already holds fails with a constraint violation.
            using (var cmd = CreateCommand("UPDATE Folder SET VolumeId = @VolumeId, FolderPath = @FolderPath WHERE FolderId = @FolderId"))
            {
                cmd.Parameters.AddWithValue("@VolumeId", volumeId);
                cmd.Parameters.AddWithValue("@FolderPath", path);
                cmd.Parameters.AddWithValue("@FolderId", folderId);
                cmd.ExecuteNonQuery();
            }
        }

        public void DeleteFolder(long volumeId, long folderId)
        {
            // Both ids must match. A folder id that belongs to another volume deletes nothing and
            // raises no error.
            using (var cmd = CreateCommand("DELETE FROM Folder WHERE VolumeId = @VolumeId AND FolderId = @FolderId"))
            {
                cmd.Parameters.AddWithValue("@VolumeId", volumeId);
                cmd.Parameters.AddWithValue("@FolderId", folderId);
                cmd.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// The timestamp is stored as UTC ticks.
        /// </summary>
        public void AddHistory(string oldOid, string newOid, DateTime timestamp)
        {
            using (var cmd = CreateCommand("INSERT INTO History (OldOID, NewOID, Timestamp) VALUES (@OldOID, @NewOID, @Timestamp)"))
            {
                cmd.Parameters.AddWithValue("@OldOID", oldOid);
                cmd.Parameters.AddWithValue("@NewOID", newOid);
                // ToUniversalTime treats a DateTime of Unspecified kind as local time; GetHistory
                // turns the stored ticks back into a UTC DateTime.
                cmd.Parameters.AddWithValue("@Timestamp", timestamp.ToUniversalTime().Ticks);
                cmd.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// The changes after firstIndex up to and including lastIndex, oldest first.
        /// </summary>
        public List<HistoryItem> GetHistory(long firstIndex, long lastIndex)
        {
            var list = new List<HistoryItem>();
            // The range is half-open. For example, firstIndex 5 and lastIndex 8 return ids 6, 7
            // and 8, so passing an earlier GetLastIndex result as firstIndex returns only the
            // newer changes.
            using (var cmd = CreateCommand("SELECT Id, OldOID, NewOID, Timestamp FROM History WHERE Id > @First AND Id <= @Last ORDER BY Id"))
            {
                cmd.Parameters.AddWithValue("@First", firstIndex);
                cmd.Parameters.AddWithValue("@Last", lastIndex);
                using (var reader = cmd.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        list.Add(new HistoryItem
                        {
                            Id = reader.GetInt64(0),
                            OldOID = reader.GetString(1),
                            NewOID = reader.GetString(2),
                            Timestamp = new DateTime(reader.GetInt64(3), DateTimeKind.Utc)
                        });
                    }
                }
            }
            return list;
        }

        /// <summary>
        /// The index of the latest change, 0 when there is none.
        /// </summary>
        public long GetLastIndex()
        {
            // IFNULL turns the NULL that MAX gives over an empty table into 0.
            using (var cmd = CreateCommand("SELECT IFNULL(MAX(Id), 0) FROM History"))
            {
                return Convert.ToInt64(cmd.ExecuteScalar());
            }
        }

        public void ClearDatabase()
        {
            // AUTOINCREMENT keeps its counter after DELETE. New History ids therefore continue
            // above the old ones, even though GetLastIndex returns 0 until the next insert.
            using (var cmd = CreateCommand("DELETE FROM History; DELETE FROM Folder; DELETE FROM Volume;"))
            {
                cmd.ExecuteNonQuery();
            }
        }

        public void BeginTransaction()
        {
            transaction = connection.BeginTransaction();
        }

        public void CommitTransaction()
        {
            // Without a prior BeginTransaction this does nothing.
            if (transaction != null)
            {
                transaction.Commit();
                transaction.Dispose();
                transaction = null;
            }
        }

        public static bool IsConstraintViolationException(DbException ex)
        {
            var sqliteException = ex as SQLiteException;
            // The error may carry an extended result code, whose low byte is the primary code. For
            // example, the unique-constraint code 2067 (0x813) masks to 19, SQLITE_CONSTRAINT.
            return sqliteException != null && ((int)sqliteException.ResultCode & 0xFF) == (int)SQLiteErrorCode.Constraint;
        }

        private SQLiteCommand CreateCommand(string sql)
        {
            var cmd = connection.CreateCommand();
            cmd.CommandText = sql;
            // A null transaction leaves the command in autocommit mode.
            cmd.Transaction = transaction;
            return cmd;
        }

        public void Dispose()
        {
            if (transaction != null)
            {
                // Disposing an uncommitted transaction rolls it back, so changes made since
                // BeginTransaction without a CommitTransaction are not kept.
                transaction.Dispose();
                transaction = null;
            }
            if (connection != null)
            {
                connection.Dispose();
                connection = null;
            }
        }
    }
}
