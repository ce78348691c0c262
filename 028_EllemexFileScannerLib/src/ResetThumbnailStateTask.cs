/*
 * Removes stored thumbnails from every valid-content library file whose ThumbnailState is not
 * None, working in small steps as a below-normal-priority Task. Each ProcessChunk call runs the
 * single sub-step held in activeSubTask. QueryItems loads the matching files. UpdateMediaLibrary
 * then repeatedly deletes the thumbnails of a small batch, sets their state to None and saves.
 * When no files are left to take, QueryItems runs again. The task ends when a query finds no
 * matching file.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows.Threading;
using Ellemex.Framework.MediaLibrary;
using Ellemex.Framework.SmmBasics;
using Ellemex.Framework.SmmContracts;
using EvdaZa.Extensions;
using File = Ellemex.Framework.MediaLibrary.File;
using Ellemex.MediaLibrary;

namespace Ellemex.FileScannerLib
{
    public class ResetThumbnailStateTask : Task
    {
        #region members

        private const int queryChunkSize = 1024;

        private const int saveChunkSize = 32;

        private readonly LibraryAdapter libraryAdapter;

        /// <summary>
        /// This holds the next step to run. Null means the task is finished.
        /// </summary>
        private Action activeSubTask;

        private IEnumerator<File> processEnumerator;

        #endregion

        #region constructor/destructor

        public ResetThumbnailStateTask(LibraryAdapter libraryAdapter)
            : base(TaskPriority.BelowNormal)
        {
            this.libraryAdapter = libraryAdapter;
            this.activeSubTask = this.QueryItems;
        }

        #endregion

        #region overrides

        protected override bool ProcessChunk()
        {
            if (this.activeSubTask != null)
            {
                this.activeSubTask();
            }
            // Returning false tells the caller that no more chunks remain.
            return this.activeSubTask != null;
        }
        #endregion

        #region private methods

        private void QueryItems()
        {
            var items =
                this.libraryAdapter.Invoke(
                    mediaLibrary =>
                    (from file in mediaLibrary.Entities.Files
                     where file.ThumbnailState != ThumbnailState.None &&
                           file.FileState == FileState.ValidContent
                     select new { file, folder = file.Folder, drive = file.Folder.Drive }).
                        ToList(),
                    DispatcherPriority.Normal);

            // The loop ends only because saved files now have ThumbnailState.None and drop out of
            // the next query.
            if (items.Count == 0)
            {
                this.activeSubTask = null;
                return;
            }

            // A previous enumerator is released before a new query result replaces it.
            if (processEnumerator != null)
            {
                this.processEnumerator.Dispose();
            }

            this.processEnumerator = items.Select(item => item.file).GetEnumerator();

            this.activeSubTask = this.UpdateMediaLibrary;
        }

        private void UpdateMediaLibrary()
        {
            // This takes up to saveChunkSize (32) files from the enumerator kept across calls. An
            // empty result means the current query result is used up.
            IList<File> chunk = this.processEnumerator.Take(saveChunkSize);

            if (!chunk.Any())
            {
                this.activeSubTask = this.QueryItems;
                return;
            }

            this.libraryAdapter.Invoke(
                mediaLibrary =>
                {
                    foreach (File item in chunk)
                    {
                        // The thumbnail identity is built from the file, its folder's media object
                        // folder id, and whether names are stored plain, and it decides which
                        // stored thumbnail is deleted.
                        IMediaObjectId mediaObjectId = File.GetMediaObjectId(item, item.Folder.MediaObjectFolderId, LibraryAdapter.IsNamePlainInDatabase(this.libraryAdapter.SupportedFeatures));
                        SmmComponents.GlobalStreamThumbnailProvider.Delete(mediaObjectId);
                        item.ThumbnailState = ThumbnailState.None;
                    }

                    // One save per batch of up to 32 files persists the None states, which keeps
                    // them from being selected again.
                    mediaLibrary.Save();
                },
                DispatcherPriority.Normal);
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            // The enumerator is released only on an explicit dispose.
            if (disposing && this.processEnumerator != null)
            {
                this.processEnumerator.Dispose();
                this.processEnumerator = null;
            }
        }

        public override string ToString()
        {
            // The name of the current step's method is shown, or "?" once the task has finished.
            return "ResetThumbnailStateTask" +
                string.Format(CultureInfo.CurrentCulture, " [{0}]", this.activeSubTask != null ? this.activeSubTask.Method.Name : "?");
        }
        #endregion
    }
}
