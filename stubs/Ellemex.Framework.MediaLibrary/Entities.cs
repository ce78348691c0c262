// Stand-in for the suite's media library, absent from the first commit: the library's entity model.
// Each set is an IQueryable over a list, so the callers' LINQ runs
// unchanged; the lists are the tables of the library's SQLite file (LibraryStore), read when the
// library opens. Added rows are queryable at once and get their keys when they are stored (0 until
// then); Commit stores what changed and keeps the files added, modified and deleted and the folders
// renamed until the library's save reports them. Deleting a folder deletes its files, deleting a
// file its tag rows; faces, persons and face groups keep their rows until they are deleted one by
// one. The media items (one per stored file) and the playlists' queue entries (one per playlist
// file) follow the files and playlist files when the library opens and at each Commit. Refresh
// reads a set again from the file, the stored values winning.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Ellemex.Framework.MediaLibrary
{
    public class Entities
    {
        private readonly List<Drive> drives = new List<Drive>();
        private readonly List<Folder> folders = new List<Folder>();
        private readonly List<File> files = new List<File>();
        private readonly List<FileTag2> fileTags = new List<FileTag2>();
        private readonly List<Playlist> playlists = new List<Playlist>();
        private readonly List<PlaylistFile> playlistFiles = new List<PlaylistFile>();
        private readonly List<Configuration> configuration = new List<Configuration>();
        private readonly List<File> deletedFiles = new List<File>();
        private readonly List<Face> faces = new List<Face>();
        private readonly List<MediaCollectionMedia> mediaCollectionMedia = new List<MediaCollectionMedia>();
        private readonly List<Person> persons = new List<Person>();
        private readonly List<FaceGroup> faceGroups = new List<FaceGroup>();
        private readonly List<FaceGroupPerson> faceGroupPersons = new List<FaceGroupPerson>();
        private readonly List<MediaItem> mediaItems = new List<MediaItem>();
        private readonly List<SmartAlbum> smartAlbums = new List<SmartAlbum>();
        private readonly List<SmartAlbumTag> smartAlbumTags = new List<SmartAlbumTag>();
        private readonly List<Tag> tags = new List<Tag>();
        private readonly List<FileInQueue> fileInQueue = new List<FileInQueue>();
        private readonly List<FolderManagement.IndexedFolder> indexedFolders = new List<FolderManagement.IndexedFolder>();
        private readonly List<File> addedFiles = new List<File>();
        private readonly List<File> modifiedFiles = new List<File>();
        private readonly List<Folder> renamedFolders = new List<Folder>();
        private readonly LibraryStore store;

        internal Entities(string storageFolder)
        {
            store = new LibraryStore(storageFolder);
            store.Attach("Drive", drives, drive => drive.Context = this, null);
            store.Attach("Folder", folders, folder => folder.Context = this, () =>
            {
                foreach (var folder in folders.Where(item => item.Drive != null))
                    folder.FKDrive = folder.Drive.PKDrive;
            });
            store.Attach("File", files, file => file.Context = this, () =>
            {
                foreach (var file in files.Where(item => item.Folder != null))
                    file.FKFolder = file.Folder.PKFolder;
            });
            store.Attach("FileTag2", fileTags, null, null);
            store.Attach("Tag", tags, null, null);
            store.Attach("Playlist", playlists, null, null);
            store.Attach("PlaylistFile", playlistFiles, null, null);
            store.Attach("MediaItem", mediaItems, null, UpdateMediaItems);
            store.Attach("FileInQueue", fileInQueue, null, UpdateQueues);
            store.Attach("MediaCollectionMedia", mediaCollectionMedia, null, null);
            store.Attach("SmartAlbum", smartAlbums, null, null);
            store.Attach("SmartAlbumTag", smartAlbumTags, null, null);
            store.Attach("Face", faces, null, null);
            store.Attach("Person", persons, null, null);
            store.Attach("FaceGroup", faceGroups, null, null);
            store.Attach("FaceGroupPerson", faceGroupPersons, null, null);
            store.Attach("Configuration", configuration, null, null);
            store.Attach("IndexedFolder", indexedFolders, folder => folder.Drive = FindDrive(folder.FKDrive), () =>
            {
                foreach (var folder in indexedFolders.Where(item => item.Drive != null))
                    folder.FKDrive = folder.Drive.PKDrive;
            });
            UpdateMediaItems();
            UpdateQueues();
        }

        public IQueryable<File> File { get { return files.AsQueryable(); } }
        public IQueryable<File> Files { get { return files.AsQueryable(); } }
        public IQueryable<Folder> Folder { get { return folders.AsQueryable(); } }
        public IQueryable<FileTag2> FileTag2 { get { return fileTags.AsQueryable(); } }
        public IQueryable<Playlist> Playlist { get { return playlists.AsQueryable(); } }
        public IQueryable<PlaylistFile> PlaylistFile { get { return playlistFiles.AsQueryable(); } }
        public IQueryable<Configuration> Configuration { get { return configuration.AsQueryable(); } }
        public IQueryable<Face> Face { get { return faces.AsQueryable(); } }
        public IQueryable<MediaCollectionMedia> MediaCollectionMedia { get { return mediaCollectionMedia.AsQueryable(); } }
        public IQueryable<Person> Person { get { return persons.AsQueryable(); } }
        public IQueryable<FaceGroup> FaceGroup { get { return faceGroups.AsQueryable(); } }
        public IQueryable<FaceGroupPerson> FaceGroupPerson { get { return faceGroupPersons.AsQueryable(); } }
        public IQueryable<MediaItem> MediaItem { get { return mediaItems.AsQueryable(); } }
        public IQueryable<SmartAlbum> SmartAlbum { get { return smartAlbums.AsQueryable(); } }
        public IQueryable<SmartAlbumTag> SmartAlbumTag { get { return smartAlbumTags.AsQueryable(); } }
        public IQueryable<Tag> Tag { get { return tags.AsQueryable(); } }
        public IQueryable<FileInQueue> FileInQueue { get { return fileInQueue.AsQueryable(); } }

        public void Refresh(System.Data.Objects.RefreshMode refreshMode, object collection)
        {
            var set = collection as IQueryable;
            if (set != null && refreshMode == System.Data.Objects.RefreshMode.StoreWins)
                store.Reload(set.ElementType);
        }

        internal IEnumerable<Drive> Drives { get { return drives; } }

        internal List<FolderManagement.IndexedFolder> IndexedFolders { get { return indexedFolders; } }

        public void AddToFile(File file)
        {
            file.Context = this;
            files.Add(file);
        }

        public void AddToFolder(Folder folder)
        {
            folder.Context = this;
            folders.Add(folder);
        }

        internal void AddToDrive(Drive drive)
        {
            drive.Context = this;
            drives.Add(drive);
        }

        internal void AddToFileTag2(FileTag2 fileTag)
        {
            fileTags.Add(fileTag);
        }

        /// <summary>
        /// Sets the value of the configuration row of that key (added when there is none).
        /// </summary>
        internal void SetConfiguration(string key, string value)
        {
            var entry = configuration.FirstOrDefault(item => item.Key == key);
            if (entry == null)
                configuration.Add(entry = new Configuration { Key = key });
            entry.Value = value;
        }

        /// <summary>
        /// Set when face / person rows were added or deleted since the last save.
        /// </summary>
        internal bool FacesTouched { get; set; }

        internal bool PersonsTouched { get; set; }

        public void AddToFace(Face face)
        {
            faces.Add(face);
            FacesTouched = true;
        }

        public void AddToPerson(Person person)
        {
            persons.Add(person);
            PersonsTouched = true;
        }

        public void AddToFaceGroup(FaceGroup faceGroup)
        {
            faceGroups.Add(faceGroup);
        }

        public void AddToFaceGroupPerson(FaceGroupPerson faceGroupPerson)
        {
            faceGroupPersons.Add(faceGroupPerson);
        }

        public void DeleteObject(object entity)
        {
            if (entity is Face || entity is Person || entity is FaceGroup || entity is FaceGroupPerson)
            {
                FacesTouched |= faces.Remove(entity as Face);
                PersonsTouched |= persons.Remove(entity as Person);
                faceGroups.Remove(entity as FaceGroup);
                faceGroupPersons.Remove(entity as FaceGroupPerson);
                return;
            }
            var folder = entity as Folder;
            if (folder != null && folders.Contains(folder))
            {
                foreach (var child in files.Where(f => f.Folder == folder).ToArray())
                    DeleteObject(child);
                folders.Remove(folder);
                folder.Drive = folder.Drive; // a removed row keeps its parent
                folder.Context = null;
                return;
            }
            var file = entity as File;
            if (file != null && files.Remove(file))
            {
                fileTags.RemoveAll(tag => file.PKFile != 0 && tag.KeyType == FileTagKeyType_Old.Predefined && tag.PrimaryKey == file.PKFile);
                playlistFiles.RemoveAll(item => file.PKFile != 0 && item.FKFile == file.PKFile);
                file.Folder = file.Folder; // a removed row keeps its parent (for its Uri)
                file.Context = null;
                return;
            }
            var other = entity as FileTag2;
            if (other != null)
                fileTags.Remove(other);
        }

        /// <summary>
        /// Stores what changed: new rows get their keys and the foreign keys of their parents.
        /// </summary>
        internal void Commit()
        {
            var changes = store.Save();
            addedFiles.AddRange(changes.Added.OfType<File>());
            deletedFiles.AddRange(changes.Deleted.OfType<File>());
            foreach (var change in changes.Modified)
            {
                var file = change.Key as File;
                if (file != null && !addedFiles.Contains(file))
                {
                    file.ChangedProperties = modifiedFiles.Contains(file) ? file.ChangedProperties.Union(change.Value).ToArray() : change.Value;
                    if (!modifiedFiles.Contains(file))
                        modifiedFiles.Add(file);
                }
                var folder = change.Key as Folder;
                if (folder != null && change.Value.Contains("FolderName") && !renamedFolders.Contains(folder))
                    renamedFolders.Add(folder);
            }
        }

        /// <summary>
        /// The files added, modified and deleted since the last call (null when there are none),
        /// and the folders renamed.
        /// </summary>
        internal MediaLibraryFilesChangedEventArgs TakeChanges(out IList<Folder> renamed)
        {
            renamed = renamedFolders.ToArray();
            renamedFolders.Clear();
            var deleted = deletedFiles.Where(file => !addedFiles.Contains(file)).ToArray();
            var changes = deleted.Length + addedFiles.Count + modifiedFiles.Count == 0
                ? null
                : new MediaLibraryFilesChangedEventArgs(deleted, addedFiles.Where(file => !deletedFiles.Contains(file)).ToArray(), modifiedFiles.Where(file => !deletedFiles.Contains(file)).ToArray());
            addedFiles.Clear();
            modifiedFiles.Clear();
            deletedFiles.Clear();
            return changes;
        }

        /// <summary>
        /// One media item per stored file, its key the file's: the file's media kind, Flagged while a
        /// marked playlist holds the file, Deleted while the file's drive is not connected (offline).
        /// </summary>
        private void UpdateMediaItems()
        {
            var marked = new HashSet<long>(from playlist in playlists
                                           where playlist.PlaylistType == PlaylistType.MusicMarked || playlist.PlaylistType == PlaylistType.PhotoVideoMarked
                                           join entry in playlistFiles on playlist.PKPlaylist equals entry.FKPlaylist
                                           select entry.FKFile);
            var offlineDrives = new HashSet<long>(drives.Where(drive => !drive.IsConnected).Select(drive => drive.PKDrive));
            var offlineFolders = new HashSet<long>(folders.Where(folder => offlineDrives.Contains(folder.FKDrive)).Select(folder => folder.PKFolder));
            var items = mediaItems.ToDictionary(item => item.PKMediaItem);
            mediaItems.Clear();
            foreach (var file in files.Where(item => item.PKFile != 0))
            {
                MediaItem item;
                if (!items.TryGetValue(file.PKFile, out item))
                    item = new MediaItem { PKMediaItem = file.PKFile };
                item.Flagged = marked.Contains(file.PKFile);
                item.MediaKind = file.MediaKind.ToString();
                item.StateInternal = (int)(offlineFolders.Contains(file.FKFolder) ? ItemState.Deleted : ItemState.Permanent);
                mediaItems.Add(item);
            }
        }

        /// <summary>
        /// One queue entry per playlist file (the queue: the playlist; the media item: the file's),
        /// in the state of the file's media item.
        /// </summary>
        private void UpdateQueues()
        {
            var states = mediaItems.ToDictionary(item => item.PKMediaItem, item => item.StateInternal);
            var entries = fileInQueue.GroupBy(item => Tuple.Create(item.FKQueue, item.FilePropertyId)).ToDictionary(group => group.Key, group => new Queue<FileInQueue>(group));
            fileInQueue.Clear();
            foreach (var file in playlistFiles)
            {
                Queue<FileInQueue> known;
                var entry = entries.TryGetValue(Tuple.Create(file.FKPlaylist, file.FKFile), out known) && known.Count > 0
                    ? known.Dequeue() : new FileInQueue { FKQueue = file.FKPlaylist, FilePropertyId = file.FKFile };
                int state;
                entry.StateInternal = states.TryGetValue(file.FKFile, out state) ? state : (int)ItemState.Permanent;
                fileInQueue.Add(entry);
            }
        }

        internal Folder FindFolder(long key)
        {
            return key == 0 ? null : folders.FirstOrDefault(folder => folder.PKFolder == key);
        }

        internal Drive FindDrive(long key)
        {
            return key == 0 ? null : drives.FirstOrDefault(drive => drive.PKDrive == key);
        }
    }
}
