// Stand-in for the suite's media library, absent from the first commit: the library's entity model (an
// EF ObjectContext in the product). Here an in-memory store: each set is an IQueryable over a list,
// so the callers' LINQ runs unchanged. Added rows are queryable at once and get their keys at
// SaveChanges (0 until then); deleting a folder deletes its files, deleting a file its tag rows;
// faces, persons and face groups keep their rows until they are deleted one by one.
// Refresh has nothing to re-read: the store and the rows in memory are one.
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
        private long lastKey;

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
        }

        internal IEnumerable<Drive> Drives { get { return drives; } }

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

        internal void AddToConfiguration(Configuration entry)
        {
            configuration.Add(entry);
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
                fileTags.RemoveAll(tag => file.PKFile != 0 && tag.PrimaryKey == file.PKFile);
                playlistFiles.RemoveAll(item => file.PKFile != 0 && item.FKFile == file.PKFile);
                file.Folder = file.Folder; // a removed row keeps its parent (for its Uri)
                file.Context = null;
                deletedFiles.Add(file);
                return;
            }
            var other = entity as FileTag2;
            if (other != null)
                fileTags.Remove(other);
        }

        /// <summary>
        /// Gives the added rows their keys and the foreign keys of their parents.
        /// </summary>
        internal void Commit()
        {
            foreach (var drive in drives.Where(d => d.PKDrive == 0))
                drive.PKDrive = ++lastKey;
            foreach (var folder in folders)
            {
                if (folder.PKFolder == 0)
                    folder.PKFolder = ++lastKey;
                if (folder.Drive != null)
                    folder.FKDrive = folder.Drive.PKDrive;
            }
            foreach (var file in files)
            {
                if (file.PKFile == 0)
                    file.PKFile = ++lastKey;
                if (file.Folder != null)
                    file.FKFolder = file.Folder.PKFolder;
            }
            foreach (var face in faces.Where(f => f.PKFace == 0))
                face.PKFace = ++lastKey;
            foreach (var person in persons.Where(p => p.PKPerson == 0))
                person.PKPerson = ++lastKey;
            foreach (var faceGroup in faceGroups.Where(g => g.PKGroup == 0))
                faceGroup.PKGroup = ++lastKey;
        }

        /// <summary>
        /// The files deleted since the last call.
        /// </summary>
        internal IList<File> TakeDeletedFiles()
        {
            var deleted = deletedFiles.ToArray();
            deletedFiles.Clear();
            return deleted;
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
