/*
 * Removes the binary files left behind by metadata records marked deleted, using a background
 * thread that starts as soon as the object is built. The thread first waits, checking a stop flag
 * between short sleeps, and then reads a stored configuration flag. When that flag is missing,
 * unreadable or true, it is reset to false and one cleaning pass runs. The pass lists records with
 * IsDeleted = 1, re-reads each one, and removes the files of those still deleted through
 * BinaryDataHandler. EnableIsNeededToClean sets the flag so that a later start cleans again, and
 * Dispose stops the thread and waits for it.
 */
using System;
using System.Collections.Generic;
using System.Threading;

using Ellemex.Framework.SmmContracts;
using Ellemex.Framework.SmmBasics.Extensions;

namespace Ellemex.Framework.GlobalMetadataStore
{
    internal class BinaryFilesCleaner : IDisposable
    {
        private const string cleanedKey = "IsNeededToClean";
        private IDataStorageAdapter dbAdapter;
        private string dbBasePath;
        private Thread cleanerThread;
        volatile bool IsStopped;
        internal const int CheckTimeDefaultMSeconds = 2 * 60 * 1000;

        internal BinaryFilesCleaner(IDataStorageAdapter adapter, string basePath, int waitTime = 2 * 60 * 1000)
        {
            this.dbAdapter = adapter;
            this.dbBasePath = basePath;
            this.cleanerThread = new Thread(() =>
            {
                // Sleep takes milliseconds, so each step is 300 ms. The default 120000 ms wait
                // takes 400 steps, and a wait that is not a multiple of 300 is rounded up.
                const int singleWaitTime = 5 * 60;
                while (waitTime > 0)
                {
                    Thread.Sleep(singleWaitTime);
                    waitTime -= singleWaitTime;
                    if (IsStopped) return;
                }
                bool isCleanerEnabled = false;
                using (var conn = adapter.BeginActions(BeginActionTypes.None))
                {
                    var config = adapter.GetConfiguration(conn, cleanedKey);
                    // The flag is cleared before cleaning starts. Even if this pass is cut short,
                    // the next start skips cleaning unless EnableIsNeededToClean sets the flag
                    // again.
                    if (config == null || !bool.TryParse(config.Value, out isCleanerEnabled) || isCleanerEnabled)
                    {
                        config = new DBConfiguration() { Key = cleanedKey, Value = bool.FalseString };
                        adapter.StoreConfiguration(conn, config);
                        isCleanerEnabled = true;    // to clean files of records that have been removed
                    }
                }
                if (isCleanerEnabled)   // to clean files of records that have been removed
                    Clean();
            });
            cleanerThread.Name = "BinaryFilesCleaner";
            // A background thread does not keep the process alive after the foreground threads
            // end.
            cleanerThread.IsBackground = true;
            cleanerThread.Priority = ThreadPriority.BelowNormal;
            cleanerThread.Start();
        }

        internal void EnableIsNeededToClean(IDataStorageConnector conn)
        {
            var config = new DBConfiguration() { Key = cleanedKey, Value = bool.TrueString };
            dbAdapter.StoreConfiguration(conn, config);
        }

        private void Clean()
        {
            IEnumerable<DBMetadata> allDeletedMetadata = GetAllDeletedMetadata();
            foreach (var metadata in allDeletedMetadata)
            {
                if (IsMetadataDeleted(metadata))
                {
                    var dataHandler = new BinaryDataHandler(dbBasePath, new MediaObjectId(metadata.ObjectId), metadata.PKMediaObject.Value);
                    dataHandler.RemoveBinaryFiles();
                }
                // The stop flag is checked after each record, so Dispose waits at most for the
                // current record's check and removal.
                if (IsStopped) break;
            }
        }

        // files must be removed while committed, so IsDeleted=1 must be kept within database.
        private IEnumerable<DBMetadata> GetAllDeletedMetadata()
        {
            var whereConditions = "WHERE IsDeleted = 1";
            var df = new DBMetadata() { PKMediaObject = 0, ObjectId = string.Empty };
            using (var conn = dbAdapter.BeginActions(BeginActionTypes.None))
            {
                return dbAdapter.GetAllMetadataWhere(conn, df, whereConditions);
            }
        }

        // files may be recreated when calling IBinaryDataHandler.UpdateBinaryFileModificationTime while IsLimitedByLisense or [IsPoisoned] changing. So, query database once.
        private bool IsMetadataDeleted(DBMetadata md)
        {
            bool result;
            using (var conn = dbAdapter.BeginActions(BeginActionTypes.None))
            {
                // Reset before the read, so a record the read does not fill counts as not deleted
                // and its files are kept.
                md.IsDeleted = false;
                dbAdapter.GetMetadata(conn, md.ObjectId, md);
                result = md.IsDeleted.Value;
            }
            return result;
        }

        #region IDisposable Members

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        private void Dispose(bool disposing)
        {
            if (disposing)
            {
                this.IsStopped = true;
                if (cleanerThread != null)
                {
                    // Blocks the caller until the thread returns, which can take up to one 300 ms
                    // sleep, the configuration read, or the current record.
                    this.cleanerThread.Join();
                    this.cleanerThread = null;
                }
            }
            else
            {
                this.NotDisposedError();
            }
        }

        #endregion

        ~BinaryFilesCleaner()
        {
            Dispose(false);
        }
    }
}
