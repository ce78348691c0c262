/*
 * Adds folder tags and then album tags to library files in two phases, in chunks of up to
 * chunkSize items. QueryForUnparsedFiles picks the next chunk and groups it, by folder key in the
 * first phase and by album name in the second. It stores an enumerator over the groups and sets
 * ActiveStep to the matching per-group method. That method handles one group per call and, once
 * the enumerator runs out, sets ActiveStep back to QueryForUnparsedFiles. The folder phase ends
 * when a query finds no candidate files, and the album phase ends when the album queue gives an
 * empty chunk, which leaves ActiveStep null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Ellemex.Framework.MediaLibrary;
using EvdaZa.Extensions;
using Ellemex.MediaLibrary;
using File = Ellemex.Framework.MediaLibrary.File;

namespace Ellemex.FileScannerLib
{
    public class TagUpgradeTask : TagParserTask
    {
        /// <summary>
        /// Chunk size for both phases; in the album phase, a chunk shorter than this is treated as
        /// the last one.
        /// </summary>
        private int chunkSize = 400;
        private List<IGrouping<long, File>> filesReadyToParse;
        private List<IGrouping<string, PlaylistFileInfo>> playlistFilesReadyToParse;

        private IEnumerator<IGrouping<long, File>> parsingFileEnumerator;
        private IEnumerator<IGrouping<string, PlaylistFileInfo>> parsingPlaylistFileEnumerator;

        /// <summary>
        /// Set once the folder query finds nothing left and never cleared, so every later query
        /// goes straight to the album phase.
        /// </summary>
        private bool IsFolderTagUpgraded;
        /// <summary>
        /// Album entries not yet taken into a chunk; set to null once a short, final chunk has been
        /// taken.
        /// </summary>
        private List<PlaylistFileInfo> nextItems;
        private List<PlaylistFileInfo> playlistFileInfos;
        /// <summary>
        /// Files whose folder was not found or whose tagging returned false; the folder query
        /// leaves them out, so they are not picked again.
        /// </summary>
        private List<Ellemex.Framework.MediaLibrary.File> failedFiles = new List<File>();
        /// <summary>
        /// Candidate files, loaded on the first folder query and reused by every later one.
        /// </summary>
        private List<File> files;

        public TagUpgradeTask() : base(Framework.SmmBasics.TaskPriority.Lowest) { }

        protected override void QueryForUnparsedFiles()
        {
            List<PlaylistFileInfo> chuckedItems = null;
            List<File> filesToProcess = null;

            if (!IsFolderTagUpgraded)
            {
                LibraryAdapter.Invoke(mediaLibrary =>
                {
                    if (files == null)
                    {
                        var missingFileLocationQuery = mediaLibrary.Entities.File;
                        // All files are fetched, then filtered in memory to the media kinds in
                        // FolderTagExtensions.MediaKindStrings and sorted by folder key.
                        files = missingFileLocationQuery.ToList().Where(file => FolderTagExtensions.MediaKindStrings.Contains(file.MediaKindString)).OrderBy(file => file.FKFolder).ToList();
                    }

                    var fileTags = mediaLibrary.Entities.FileTag2;
                    // A file counts as done when a FileTag2 row with KeyType PropertySet.None has
                    // the file's PKFile as its PrimaryKey.
                    var parsedFileTags = fileTags.Where(item => item.KeyType == (int)PropertySet.None && item.PrimaryKey > 0).Select(item => item.PrimaryKey).ToList();
                    filesToProcess = files.Where(item => !parsedFileTags.Contains(item.PKFile) && !failedFiles.Any(file => file.PKFile == item.PKFile)).Take(chunkSize).ToList();

                }, System.Windows.Threading.DispatcherPriority.Normal);

                // No candidates left, so the album phase starts in this same call.
                if (filesToProcess.IsNullOrEmpty())
                {
                    IsFolderTagUpgraded = true;
                }
            }

            if (IsFolderTagUpgraded)
            {
                LibraryAdapter.Invoke(mediaLibrary =>
                {
                    if (playlistFileInfos == null)
                    {
                        playlistFileInfos = new List<PlaylistFileInfo>();
                        // Built once: one entry per file of each album playlist, paired with that
                        // album's name; a file in several albums gets several entries.
                        var albums = mediaLibrary.Entities.Playlist.Where(item => item.TypeAsNumber == (short)Ellemex.Framework.MediaLibrary.PlaylistType.Album).ToList();
                        foreach (var album in albums)
                        {
                            var fileKeys = mediaLibrary.Entities.PlaylistFile.Where(item => album.PKPlaylist == item.FKPlaylist).Select(item => item.FKFile).ToList();
                            var albumFiles = mediaLibrary.Entities.File.ToList().Where(f => fileKeys.Contains(f.PKFile));
                            var infos = albumFiles.Select(f => new PlaylistFileInfo() { File = f, AlbumName = album.Name }).ToList();
                            playlistFileInfos.AddRange(infos);
                        }

                        nextItems = playlistFileInfos.OfType<PlaylistFileInfo>().ToList();
                    }

                }, System.Windows.Threading.DispatcherPriority.Normal);

                if (nextItems != null)
                {
                    chuckedItems = nextItems.Take(chunkSize).ToList();
                    // With 950 entries the calls take 400 (550 left), 400 (150 left), then 150; as
                    // 150 is not 400, nextItems becomes null and the next call gets no chunk.
                    nextItems = chuckedItems.Count == chunkSize ? nextItems.Skip(chunkSize).ToList() : null;
                }

                // Reached when nextItems was already null or empty, which ends the album phase.
                if (chuckedItems.IsNullOrEmpty())
                {
                    ActiveStep = null;
                    return;
                }

            }

            if (!IsFolderTagUpgraded)
            {
                filesReadyToParse = new List<IGrouping<long, File>>(filesToProcess.GroupBy(f => f.FKFolder));
                if (!filesReadyToParse.Any())
                {
                    ActiveStep = null;
                    return;
                }

                if (parsingFileEnumerator != null)
                {
                    parsingFileEnumerator.Dispose();
                }

                parsingFileEnumerator = filesReadyToParse.GetEnumerator();

                ActiveStep = ProcessFilesByGroup;
            }
            else
            {
                // Albums that share a name within one chunk fall into one group and get a single
                // tag call.
                playlistFilesReadyToParse = new List<IGrouping<string, PlaylistFileInfo>>(chuckedItems.GroupBy(f => f.AlbumName));

                if (!playlistFilesReadyToParse.Any())
                {
                    ActiveStep = null;
                    return;
                }

                if (parsingPlaylistFileEnumerator != null)
                {
                    parsingPlaylistFileEnumerator.Dispose();
                }

                parsingPlaylistFileEnumerator = playlistFilesReadyToParse.GetEnumerator();

                ActiveStep = ProcessAlbumFilesByGroup;
            }
        }

        struct PlaylistFileInfo
        {
            public File File { get; set; }
            public string AlbumName { get; set; }
        }


        protected override void ProcessFilesByGroup()
        {
            // A missing or exhausted enumerator sends control back to the query for the next
            // chunk.
            if (parsingFileEnumerator == null || !parsingFileEnumerator.MoveNext())
            {
                ActiveStep = QueryForUnparsedFiles;
                return;
            }

            var group = parsingFileEnumerator.Current;
            if (group == null)
            {
                return;
            }

            LibraryAdapter.Invoke(mediaLibrary =>
            {
                // The group key is the folder key the files were grouped by.
                var folder = Folder.GetFolder(mediaLibrary.Entities, group.Key);
                // The files of a folder that cannot be found are not tagged; they go to the failed
                // list, so the next query leaves them out.
                if (folder == null)
                {
                    failedFiles.AddRange(group);
                    return;
                }

                // A false result marks the whole group as failed; Save runs whether or not tagging
                // succeeded.
                if (!mediaLibrary.AddFolderTagToFiles(folder, group, true))
                {
                    failedFiles.AddRange(group);
                }
                mediaLibrary.Save();
            }, System.Windows.Threading.DispatcherPriority.Normal);
        }

        protected void ProcessAlbumFilesByGroup()
        {
            if (parsingPlaylistFileEnumerator == null || !parsingPlaylistFileEnumerator.MoveNext())
            {
                ActiveStep = QueryForUnparsedFiles;
                return;
            }

            var group = parsingPlaylistFileEnumerator.Current;
            if (group == null)
            {
                return;
            }

            LibraryAdapter.Invoke(mediaLibrary =>
            {
                IEnumerable<File> files = group.ToList().Select(item => item.File);

                // Each file in the group is given the group's album name as the only entry of the
                // tag list.
                mediaLibrary.AddAlbumTagToFiles(files, new List<string> { group.Key });
                mediaLibrary.Save();
            }, System.Windows.Threading.DispatcherPriority.Normal);
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);

            // Releases the folder-phase enumerator and clears the field after the base disposal.
            if (disposing && parsingFileEnumerator != null)
            {
                parsingFileEnumerator.Dispose();
                parsingFileEnumerator = null;
            }
        }
    }
}
