/*
 * Extracts thumbnails for library files, limited to one drive when a Drive is given, as a
 * low-priority ScanningTask run chunk by chunk. QueryFiles loads a batch of up to chunkSize
 * ExtractionInfo records from ScanThumbnailQuery. ExtractThumbnails then handles one record per
 * call and collects the new states in itemsProcessed. When the batch is used up,
 * UpdateMediaLibrary writes those states and saves, and another query follows. The task stops when
 * a batch processes nothing, when the query returns null, or when an IO failure happens while the
 * drive is not ready. A static event fires whenever any instance starts.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Diagnostics;
using System.Threading;
using EvdaZa.Extensions;
using Ellemex.Framework.MediaLibrary;
using System.Windows.Threading;
using Ellemex.Framework.SmmBasics;
using Ellemex.MediaLibrary;
using System.Diagnostics.CodeAnalysis;
using IFileInfo = Ellemex.FileScannerLib.IFileInfo;
using Ellemex.Framework.Toolkit;

namespace Ellemex.FileScannerLib
{
    public partial class ThumbnailExtractionTask : ScanningTask
    {
        #region constructor/destructor
        public ThumbnailExtractionTask(LibraryAdapter libraryAdapter, IFileSystem fileSystem, int scanSize)
            : base(TaskPriority.Low, libraryAdapter, fileSystem)
        {
            // Without a Drive, QueryFiles passes a null drive key, so the query is not limited to
            // one drive.
            activeSubTask = this.QueryFiles;
            chunkSize = scanSize;
            this.itemsProcessed = new List<ExtractionInfo>(this.chunkSize);
        }

        public ThumbnailExtractionTask(LibraryAdapter libraryAdapter, IFileSystem fileSystem, Drive drive, int scanSize)
            : base(TaskPriority.Low, libraryAdapter, fileSystem, drive)
        {
            activeSubTask = this.QueryFiles;
            chunkSize = scanSize;
            this.itemsProcessed = new List<ExtractionInfo>(this.chunkSize);
        }
        #endregion

        #region overrides
        protected override bool ProcessChunk()
        {
            if (this.activeSubTask != null)
            {
                this.activeSubTask();
            }
            if (this.activeSubTask == null)
            {
                // The stopwatch only runs around UpdateThumbnail calls, so this logs the total
                // extraction time summed over every call, not the wall-clock time of the task.
                Trace.TraceInformation("Extracting thumbnail Drive {0}: {1}ms.", (this.Drive != null) ? this.Drive.DriveName : "<null>", this.thumbnailWatcher.ElapsedMilliseconds);
            }
            return this.activeSubTask != null;
        }

        public override TaskId TaskId
        {
            get
            {
                return TaskId.ThumbnailExtraction;
            }
        }
        #endregion

        #region private methods
        private void QueryFiles()
        {
            if (this.itemEnumerator != null)
            {
                this.itemEnumerator.Dispose();
                this.itemEnumerator = null;
            }

            // The query runs inside LibraryAdapter.Invoke at Background priority. ToList
            // materializes it there, so the enumerator can be walked outside the call.
            List<ExtractionInfo> query = this.LibraryAdapter.Invoke(
                mediaLibrary => {
                    long? drivePk = null;
                    
                    if (this.Drive != null)
                    {
                        drivePk = this.Drive.PKDrive;
                    }
                    
                    // Take caps each batch. For example, a scanSize of 64 gives at most 64 records
                    // per query.
                    return ScanThumbnailQuery(mediaLibrary.Entities, drivePk,
                        LibraryAdapter.IsNamePlainInDatabase(mediaLibrary.SupportedFeatures))
                        .Take(chunkSize).ToList();
                    }, System.Windows.Threading.DispatcherPriority.Background);

            // An empty but non-null list still goes to ExtractThumbnails, which finds nothing
            // processed and ends the task.
            if (query != null)
            {
                this.itemEnumerator = query.GetEnumerator();
                this.activeSubTask = this.ExtractThumbnails;
            }
            else
            {
                this.activeSubTask = null;
            }
        }

        private void ExtractThumbnails()
        {
            if (this.itemEnumerator.MoveNext())
            {
                ExtractionInfo pair = this.itemEnumerator.Current;

                // A record whose id cannot be resolved is skipped without being added to
                // itemsProcessed, so its stored state is left as it was.
                if (pair.MediaObjectId == null)
                {
                    return;
                }

                ThumbnailState newMediaObjectState;

                try
                {
                    this.thumbnailWatcher.Start();

                    // The extraction mode is chosen from the file's Uri, and the returned state is
                    // kept on the record until UpdateMediaLibrary writes it.
                    newMediaObjectState = pair.File.UpdateThumbnail(pair.MediaObjectId, pair.Uri.GetThumbnailExtractionMode());

                    this.thumbnailWatcher.Stop();
                    pair.ThumbnailState = newMediaObjectState;

                    // Only records that succeeded are saved, and a record that failed keeps its
                    // previous state in the library.
                    this.itemsProcessed.Add(pair);
                }
                catch (Exception ex)
                {
                    // The stopwatch is also stopped on failure, so the time logged excludes error
                    // handling.
                    this.thumbnailWatcher.Stop();
                    MediaLibraries.ProcessSmmException(ex);

                    // SmmException and IO-related failures are absorbed. Any other exception is
                    // rethrown after ProcessSmmException has seen it.
                    if ((ex is Ellemex.Framework.SmmBasics.SmmException) || ex.IsIORelatedException())
                    {
                        if (this.FileSystem.IsDriveReady(pair.Uri) == true)
                        {
                            // just log, don't mark file as missing
                            Trace.Fail("ExtractThumbnails, failed to UpdateThumbnail:" + ex.ToString());
                        }
                        else
                        {
                            // it is an IO exception, but the drive is not ready, so maybe the disk is removed.
                            // just abort this task, and the next task should find this drive missing.
                            this.activeSubTask = null;
                        }
                    }
                    else
                    {
                        throw;
                    }
                }
            }
            else
            {
                // A new query follows only after something was saved. A batch in which every
                // record was skipped or failed ends the task.
                if (this.itemsProcessed.Count > 0)
                {
                    this.UpdateMediaLibrary();
                    this.activeSubTask = this.QueryFiles;
                }
                else
                {
                    this.activeSubTask = null;
                }
            }
        }

        private void UpdateMediaLibrary()
        {
            // we need to call ForceGmdsUpdate before updating Media Library, to make the metadata WBM file generated
            SmmComponents.GlobalThumbnailProvider.ForceGmdsUpdate();

            this.LibraryAdapter.Invoke(
                mediaLibrary =>
                {
                    this.itemsProcessed.ForEach(
                        item =>
                        {
                            // Only states that differ from the stored ones are assigned, which
                            // avoids marking unchanged records as modified.
                            if (item.File.ThumbnailState != item.ThumbnailState)
                            {
                                item.File.ThumbnailState = item.ThumbnailState;
                            }
                        });

                    // One save covers the whole batch.
                    mediaLibrary.Save();
                },
                DispatcherPriority.Normal);

            // A new list is created rather than cleared, ready for the next batch.
            this.itemsProcessed = new List<ExtractionInfo>(this.chunkSize);
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            // The enumerator is released whether or not disposing is true.
            if (this.itemEnumerator != null)
            {
                this.itemEnumerator.Dispose();
                this.itemEnumerator = null;
            }
        }
        #endregion

        #region private fields
        /// <summary>
        /// This is the backing field for ThumbnailTaskStarted, shared by all instances.
        /// </summary>
        private static EventHandler thumbnailTaskStarted;
        /// <summary>
        /// The constructors always replace this default with scanSize.
        /// </summary>
        private int chunkSize = 64;
        private Action activeSubTask;
        private System.Collections.Generic.IEnumerator<ExtractionInfo> itemEnumerator;
        private Stopwatch thumbnailWatcher = new Stopwatch();
        private List<ExtractionInfo> itemsProcessed;
        #endregion

        #region public event handler properties
        public static event EventHandler ThumbnailTaskStarted
        {
            add
            {
                EventHandler handler = thumbnailTaskStarted;
                EventHandler comparand;
                // Subscribing works without a lock. The new delegate is combined and stored only
                // if the field still holds the value that was read. Otherwise the loop retries
                // with the current value.
                do
                {
                    comparand = handler;
                    EventHandler newValue = (EventHandler)Delegate.Combine(comparand, value);
                    handler = Interlocked.CompareExchange<EventHandler>(ref thumbnailTaskStarted, newValue, comparand);
                } while (handler != comparand);
            }
            remove
            {
                EventHandler handler = thumbnailTaskStarted;
                EventHandler comparand;
                do
                {
                    comparand = handler;
                    // Unsubscribing uses the same compare-and-retry loop as add, with
                    // Delegate.Remove.
                    EventHandler newValue = (EventHandler)Delegate.Remove(comparand, value);
                    handler = Interlocked.CompareExchange<EventHandler>(ref thumbnailTaskStarted, newValue, comparand);
                } while (handler != comparand);
            }
        }
        #endregion

        #region protected methods
        protected override void OnTaskStarted()
        {
            base.OnTaskStarted();
            // Copying the field to a local first means a concurrent unsubscribe between the null
            // check and the call cannot leave the call with null.
            EventHandler handler = thumbnailTaskStarted;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }
        #endregion
    }
}
