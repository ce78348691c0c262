/*
 * Deletes from the media library every file that settings.GetExcludedFiles reports, one batch of
 * up to 512 per ProcessChunk call. The activeSubTask delegate holds the current step: the first
 * call runs Initialize, which opens the file enumerator through libraryAdapter and switches to
 * DeleteChunk. Each DeleteChunk call then deletes and saves one batch. When a batch comes back
 * empty, it disposes the enumerator and clears the delegate, so ProcessChunk reports that no work
 * remains.
 */
using System.Collections.Generic;
using System.Linq;
using Ellemex.Framework.MediaLibrary;
using Ellemex.Framework.SmmBasics;
using EvdaZa.Extensions;
using Ellemex.Framework.MediaLibrary.Helper;
using System.Diagnostics;


namespace Ellemex.FileScannerLib
{
    /// <summary>
    /// Deletes all files smaller than a threshold
    /// </summary>
    public class DeleteSmallFilesTask : Task
    {
        #region Fields

        /// <summary>
        /// Files deleted and saved per ProcessChunk call.
        /// </summary>
        private const int chunkSize = 512;

        private readonly LibraryAdapter libraryAdapter;
        private readonly FileScannerSettings settings;
        private IEnumerator<File> fileEnumerator;
        /// <summary>
        /// Current step; null means the task is finished.
        /// </summary>
        private System.Action activeSubTask;
        #endregion

        public DeleteSmallFilesTask(LibraryAdapter libraryAdapter, FileScannerSettings settings)
            : base(TaskPriority.Lowest)
        {
            this.libraryAdapter = libraryAdapter;
            this.settings = settings;
            activeSubTask = Initialize;
        }

        protected override bool ProcessChunk()
        {
          if (activeSubTask != null) {
            activeSubTask();
          }
            // Read after the step runs, so the call in which DeleteChunk clears the delegate
            // already returns false.
            return activeSubTask != null;
        }

        /// <summary>
        /// Rises for every file in a batch, including detached files that were only logged and not
        /// deleted.
        /// </summary>
        public int Count { get; private set; }

        private void Initialize()
        {
            // The enumerator outlives this Invoke; each later DeleteChunk call resumes where the
            // previous batch stopped.
            fileEnumerator = libraryAdapter.Invoke(mediaLibrary => settings.GetExcludedFiles(mediaLibrary).GetEnumerator());
            activeSubTask = DeleteChunk;
        }

        private void DeleteChunk()
        {
            IList<File> chunk = fileEnumerator.Take(chunkSize);
            if ( chunk.Any() )
            {
                 libraryAdapter.Invoke(mediaLibrary =>
                {
                    foreach (var file in chunk)
                    {
                        // Only entities attached to the context are deleted; detached ones are
                        // traced as errors.
                        if (file.EntityState != System.Data.EntityState.Detached)
                        {
                            mediaLibrary.Entities.DeleteObject(file);
                        }
                        else
                        {
                            Trace.TraceError("cannot delete detached entity");
                        }
                        Count++;
                    }
                    // One save per batch.
                    mediaLibrary.Save();
                });
            }
            else
            {
                // Releases the enumerator and clears the step, ending the task.
                fileEnumerator.Dispose();
                activeSubTask = null;
            }
        }
    }
}
