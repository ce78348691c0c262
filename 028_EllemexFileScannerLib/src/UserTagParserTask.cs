using System;
using System.Collections.Generic;
using System.Linq;
using Ellemex.Framework.MediaLibrary;
using Ellemex.Framework.Toolkit;
using Ellemex.Framework.SmmBasics;
using Ellemex.Framework.SmmContracts;
using EvdaZa.Extensions;
using Ellemex.MediaLibrary;
using Ellemex.MediaLibrary.SmmComponents;

namespace Ellemex.FileScannerLib
{
    /// <summary>
    /// Task that parses FileTags of files with MediaKind Picture and Video and adds their user meta tags to the library
    /// </summary>
    public class UserTagParserTask : TagParserTask
    {
        List<IGrouping<long, File>> filesReadyToParse;
        IEnumerator<IGrouping<long, File>> parsingFileEnumerator;
        List<File> nextItems;    // queue with all files to be xmp parsed. Initialized on first call of QueryForUnparsedFiels()
        List<File> allFilesToProcess;


        List<File> filesToProcess;
        int chunkSize = 64;
        // File whoes meta data doesn't be read in ComBase object, Avoiding to fetch the data infinity
        List<File> failedFiles = new List<File>();

        public UserTagParserTask() : base(TaskPriority.ApplicationIdle) { }

        /// <summary>
        /// Queries the files whose user tags have not been parsed yet and prepares the next chunk of them.
        /// </summary>
        protected override void QueryForUnparsedFiles()
        {
            LibraryAdapter.Invoke(mediaLibrary =>
            {
                // The candidate list is built only once, on the first query of this task instance.
                // Later calls only take chunks from nextItems, so files that become unparsed while
                // the task runs are not picked up.
                if (allFilesToProcess == null)
                {
                    var files = mediaLibrary.Entities.File.ToList();

                    // This query reads only the primary keys of predefined FileTag2 rows whose
                    // user tags are not parsed yet. The keys are then matched in memory against
                    // PKFile.
                    var notParcedFileTags = mediaLibrary.Entities.FileTag2.Where(item => item.KeyType == FileTagKeyType_Old.Predefined && item.PrimaryKey > 0 && !item.IsUserTagParsed).Select(item => item.PrimaryKey).ToList();

                    // Query the files, the user tags of which have not been parsed yet.
                    var files2Remove = files.Where(@file => FolderTagExtensions.MediaKindStrings.Contains(@file.MediaKindString)).Where(@file => !failedFiles.Any(item => item.PKFile == @file.PKFile)).Where(@file => notParcedFileTags.Contains(@file.PKFile));

                    // Files are sorted by folder so that each chunk holds whole or adjacent folder
                    // groups. This keeps the number of groups per chunk low.
                    allFilesToProcess = files2Remove.OrderBy(@file => @file.FKFolder).ToList(); 

                    nextItems = allFilesToProcess.OfType<File>().ToList();
                }
            });

            if (nextItems != null)
            {
                filesToProcess = nextItems.Take(chunkSize).ToList();
                // Once a chunk comes back smaller than chunkSize the queue is set to null, so the
                // next query returns no files and ends the task. With 130 files the chunks are 64,
                // 64 and 2. With exactly 128 files the third query gets an empty chunk, which also
                // ends the task.
                nextItems = filesToProcess.Count == chunkSize ? nextItems.Skip(chunkSize).ToList() : null;
            }
            else
            {
                filesToProcess = null;
            }

            if (filesToProcess.IsNullOrEmpty())
            {
                ActiveStep = null;
                return;
            }

            // The chunk is split into one group per folder. Each ProcessFilesByGroup step then
            // handles a single group.
            filesReadyToParse = new List<IGrouping<long, File>>(filesToProcess.GroupBy(f => f.FKFolder));
            if (!filesReadyToParse.Any())
            {
                ActiveStep = null;
                return;
            }
            // Any enumerator left over from the previous chunk is disposed before it is replaced.
            if (parsingFileEnumerator != null)
            {
                parsingFileEnumerator.Dispose();
            }

            parsingFileEnumerator = filesReadyToParse.GetEnumerator();
            ActiveStep = this.ProcessFilesByGroup;
        }

        /// <summary>
        /// Extracts metadata infos of files per folder and stores them in indexing db.
        /// </summary>
        protected override void ProcessFilesByGroup()
        {
            // When all groups of the current chunk are done, the task goes back to querying the
            // next chunk.
            if (parsingFileEnumerator == null || !parsingFileEnumerator.MoveNext())
            {
                ActiveStep = this.QueryForUnparsedFiles;
                return;
            }

            // NULL-check was added to elimnate rare NullReferenceExceptions
            var group = parsingFileEnumerator.Current;
            if (group == null)
            {
                return;
            }

            LibraryAdapter.Invoke(mediaLibrary =>
            {
                // Files with no readable metadata are dropped from the list. Save still runs even
                // when the list comes out empty.
                var metaDataOfFiles = CreateFilesMetadata(group);
                if(metaDataOfFiles.IsNullOrEmpty() == false)
                    mediaLibrary.AddUserMetaTagsToFiles(metaDataOfFiles);
                mediaLibrary.Save();
            });
        }

        private static IEnumerable<KeyValuePair<File, IObjectMetadata>> CreateFilesMetadata(IEnumerable<File> filesGroup)
        {
            if (filesGroup == null)
            {
                return null;
            }

            var filesWithMetadata = new List<KeyValuePair<File, IObjectMetadata>>();
            foreach (File file in filesGroup)
            {
                var fileMetaDataSmm = GetMetaData(file);
                // A failed metadata read returns null, and the file is skipped here. This method
                // never adds anything to failedFiles, so the filter on that list in the query does
                // not exclude these files.
                if (file == null || fileMetaDataSmm == null)
                    continue;
                filesWithMetadata.Add(new KeyValuePair<File, IObjectMetadata>(file, fileMetaDataSmm));
            }

            return filesWithMetadata;
        }

        private static IObjectMetadata GetMetaData(File file)
        {
            IObjectMetadata metaData = null;
            try
            {
                var mediapath = new MediaPath(file.Uri);
                // Only the user folder type property key is requested from the provider.
                var foledType = PropertyKeyFactory.Create(PredefinedPropertyKey.UserFolderType);

                metaData = GlobalMetadataProvider.GetMetadata(mediapath, new IPropertyKey[] { foledType }, file.FileModificationTime);
            }
            catch(Exception ex)
            {
                // COM and IO failures are ignored and the file gets null metadata. Any other
                // exception is rethrown and aborts the step.
                if (ex.IsSmmComException() || ex.IsIORelatedException())
                {
                    // FileScanner will take care of removing these entries
                }
                else
                {
                    throw;
                }
            }
            return metaData;
        }


        protected override void Dispose(Boolean disposing)
        {
            base.Dispose(disposing);
            // The enumerator is disposed only on an explicit dispose, and never from the finalizer
            // path.
            if (disposing && parsingFileEnumerator != null)
            {
                parsingFileEnumerator.Dispose();
                parsingFileEnumerator = null;
            }
        }

        /// <summary>
        /// Removes tag parse task from active tasks list.
        /// Sets TagParserTaskCompleted to TRUE when it was not aborted.  Set to FALSE when aborted.
        /// </summary>
        public override void TaskCompleted(object sender, TaskCompletedEventArgs e)
        {
            if (e == null || e.Task == null) { return; }
            base.TaskCompleted(sender, e);
            // The upgrade flag is set only when the task ran without being aborted. If the
            // configuration row does not exist, nothing is written.
            if (!IsAborted)
            {
                MediaLibraries.LocalLibrary.Invoke(mediaLibrary =>
                {
                    var configEntry = mediaLibrary.Entities.Configuration.Where(item => item.Key == "LibraryUpgrade.UserTagUpgraded.Bool").FirstOrDefault();
                    if (configEntry != null)
                    {
                        configEntry.Value = "true";
                        mediaLibrary.Save();
                    }
                });
            }
        }
    }
}
