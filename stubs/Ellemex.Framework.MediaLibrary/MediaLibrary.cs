// Stand-in for the suite's media library, absent from the first commit: one library: its entity
// store (kept in the library's storage folder), its settings (kept in the store's configuration
// table) and the operations on it that go beyond single rows (folders made on demand, connected
// drives, tags). Its folders get their media object id (the path mapper's) when they are made, and
// those of a drive with a volume that have none yet when the library opens. It is reached only
// through its LibraryAdapter, one caller at a time.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Ellemex.Framework.MediaLibrary.FolderManagement;
using Ellemex.Framework.SmmBasics;
using Ellemex.Framework.SmmContracts;
using Ellemex.Framework.SmmContracts.MediaLibrary;

namespace Ellemex.Framework.MediaLibrary
{
    public class MediaLibrary
    {
        private const string SkipSmallFilesKey = "FileScannerSettings.SkipSmallFiles.Bool";
        private readonly LibraryAdapter adapter;
        private readonly Dictionary<Drive, bool> seenConnected = new Dictionary<Drive, bool>();
        private FileScannerSettings fileScannerSettings;

        internal MediaLibrary(LibraryAdapter adapter, string storageFolder)
        {
            this.adapter = adapter;
            Entities = new Entities(storageFolder);
            IndexedFolders = new IndexedFolderCollection(Entities);
            fileScannerSettings = new FileScannerSettings { SkipSmallFiles = Entities.Configuration.Any(item => item.Key == SkipSmallFilesKey && item.Value == "true") };
            foreach (var folder in Entities.Folder.Where(item => item.MediaObjectFolderId == 0 && item.Drive != null && item.Drive.VolumeId != null).ToList())
                folder.MediaObjectFolderId = GetMediaObjectFolderId(folder.Drive, folder.FolderName);
        }

        public Entities Entities { get; private set; }

        public IQueryable<File> Files
        {
            get { return Entities.Files; }
        }

        public IndexedFolderCollection IndexedFolders { get; private set; }

        public LibraryFeatures SupportedFeatures
        {
            get { return adapter.SupportedFeatures; }
        }

        public bool IsReadOnly
        {
            get { return false; }
        }

        /// <summary>
        /// Setting new settings stores them and tells the adapter's FileScannerSettingsChanged
        /// listeners (sender: this library).
        /// </summary>
        public FileScannerSettings FileScannerSettings
        {
            get { return fileScannerSettings; }
            set
            {
                fileScannerSettings = value;
                Entities.SetConfiguration(SkipSmallFilesKey, value.SkipSmallFiles ? "true" : "false");
                Entities.Commit();
                adapter.OnFileScannerSettingsChanged(this);
            }
        }

        public static IObjectIdPathMapper ObjectIdPathMapper
        {
            get { return SmmComponents.ObjectIdPathMapper; }
        }

        public static IGlobalMetadataProvider GlobalMetadataProvider
        {
            get { return SmmComponents.GlobalMetadataProvider; }
        }

        public static IGlobalStreamThumbnailProvider GlobalThumbnailProvider
        {
            get { return SmmComponents.GlobalStreamThumbnailProvider; }
        }

        /// <summary>
        /// Stores the changes: new rows get their keys; the files added, modified and deleted since
        /// the last save are reported through the adapter's FilesChanged, renamed folders through
        /// its FolderRenamed (sender: this library), added or deleted faces and persons through its
        /// FaceChanged / PersonChanged.
        /// </summary>
        public void Save()
        {
            Entities.Commit();
            bool faces = Entities.FacesTouched, persons = Entities.PersonsTouched;
            Entities.FacesTouched = Entities.PersonsTouched = false;
            adapter.OnFacesSaved(faces, persons);
            IList<Folder> renamed;
            var files = Entities.TakeChanges(out renamed);
            if (files != null)
                adapter.OnFilesChanged(this, files);
            foreach (var folder in renamed)
                adapter.OnFolderRenamed(this, new FolderRenameEventArgs { Entity = folder, NewName = folder.FolderName });
        }

        /// <summary>
        /// The drive's folder of that name; made (and stored) when the library has none yet.
        /// </summary>
        public Folder ForceFolder(Drive drive, string folderName)
        {
            var folder = drive.GetFolder(folderName);
            if (folder != null)
                return folder;

            folder = Folder.CreateFolder(0, drive.PKDrive, folderName, GetMediaObjectFolderId(drive, folderName));
            folder.Drive = drive;
            Entities.AddToFolder(folder);
            Entities.Commit();
            return folder;
        }

        /// <summary>
        /// The media object id of the folder on the drive, as the path mapper gives it (0 while there
        /// is no mapper).
        /// </summary>
        private static long GetMediaObjectFolderId(Drive drive, string folderName)
        {
            var mapper = ObjectIdPathMapper;
            if (mapper == null)
                return 0;
            var objectId = mapper.GetObjectId(MediaPath.CreateFromWindowsPath(VolumeDescriptor.Deserialize(drive.VolumeId), folderName, true));
            return objectId != null ? objectId.FolderId : 0;
        }

        /// <summary>
        /// The drive row of a connected drive ("C:"; "" for the root of a Unix file system); a
        /// connected drive the library does not know yet is added. Null when it is not connected.
        /// A known drive found connected or not connected when it was not so at its last look-up
        /// is reported through the adapter's DeviceChanged (sender: this library).
        /// </summary>
        public Drive FindConnectedDrive(string driveName)
        {
            string root = driveName + Path.DirectorySeparatorChar;
            var drive = Entities.Drives.FirstOrDefault(item => string.Equals(item.DriveName, driveName, StringComparison.OrdinalIgnoreCase));
            if (!Directory.Exists(root))
            {
                if (drive != null)
                    NoteConnection(drive, false);
                return null;
            }

            if (drive == null)
            {
                var rootUri = new UriBuilder { Scheme = Uri.UriSchemeFile, Host = string.Empty, Path = root }.Uri;
                var volume = (VolumeDescriptor)new MediaPath(rootUri, true).Volume;
                drive = new Drive { DriveName = driveName, VolumeId = volume.Serialize() };
                Entities.AddToDrive(drive);
                Entities.Commit();
            }
            NoteConnection(drive, true);
            return drive;
        }

        private void NoteConnection(Drive drive, bool connected)
        {
            bool before;
            if (seenConnected.TryGetValue(drive, out before) && before != connected)
                adapter.OnDeviceChanged(this, new MediaLibraryDeviceChangedEventArgs { Drive = drive });
            seenConnected[drive] = connected;
        }

        /// <summary>
        /// The drive row of that name, connected or not; added when the library has none yet.
        /// </summary>
        public Drive ForceDrive(string driveName)
        {
            var drive = Entities.Drives.FirstOrDefault(item => string.Equals(item.DriveName, driveName, StringComparison.OrdinalIgnoreCase));
            if (drive == null)
            {
                drive = new Drive { DriveName = driveName };
                Entities.AddToDrive(drive);
                Entities.Commit();
            }
            return drive;
        }

        public static string GenerateGuid()
        {
            return System.Guid.NewGuid().ToString();
        }

        /// <summary>
        /// The Guid a stored file (thumbnail) is named after, or null when its name is none.
        /// </summary>
        public static string GetGuidFromPath(string path)
        {
            System.Guid guid;
            return System.Guid.TryParse(Path.GetFileNameWithoutExtension(path), out guid) ? guid.ToString() : null;
        }

        /// <summary>
        /// Gives each new file its tag rows: one per tag of its metadata, or one without a tag, so
        /// that the tag parsers find the file.
        /// </summary>
        public void AddTagsToFiles(IEnumerable<KeyValuePair<File, MetadataProvider>> filesAndMetadata)
        {
            foreach (var pair in filesAndMetadata)
            {
                var tags = pair.Value != null && pair.Value.Tags != null ? pair.Value.Tags.ToArray() : new string[0];
                if (tags.Length == 0)
                    AddTag(pair.Key, null);
                foreach (var tag in tags)
                    AddTag(pair.Key, tag);
            }
        }

        /// <summary>
        /// Tags the files with the name of their folder and marks their folder tags parsed.
        /// </summary>
        public bool AddFolderTagToFiles(Folder folder, IEnumerable<File> files, bool markParsed)
        {
            string folderTag = Path.GetFileName(folder.FolderName.TrimEnd('\\', '/'));
            foreach (var file in files.ToArray())
            {
                if (!string.IsNullOrEmpty(folderTag))
                    AddTag(file, folderTag);
                if (markParsed)
                {
                    foreach (var row in TagRows(file))
                        row.IsFolderTagParsed = true;
                }
            }
            return true;
        }

        public void AddAlbumTagToFiles(IEnumerable<File> files, IEnumerable<string> albumNames)
        {
            foreach (var file in files.ToArray())
                foreach (var album in albumNames)
                    AddTag(file, album);
        }

        /// <summary>
        /// Tags the files with the user folder type their metadata holds, and marks their user
        /// tags parsed.
        /// </summary>
        public void AddUserMetaTagsToFiles(IEnumerable<KeyValuePair<File, IObjectMetadata>> filesAndMetadata)
        {
            var userFolderType = PropertyKeyFactory.Create(PredefinedPropertyKey.UserFolderType);
            foreach (var pair in filesAndMetadata.ToArray())
            {
                var general = pair.Value.GeneralMetadata;
                if (general != null && pair.Value.HasProperty(userFolderType))
                {
                    string value = general.GetString(userFolderType);
                    if (!string.IsNullOrEmpty(value))
                        AddTag(pair.Key, value);
                }
                foreach (var row in TagRows(pair.Key))
                    row.IsUserTagParsed = true;
            }
        }

        /// <summary>
        /// The folder tags of the files in the renamed folders follow the folder's new name.
        /// </summary>
        public void UpdateFolderTagByRenamedFolder(Drive drive, IEnumerable<Folder> folders, string oldFolderPath, string newFolderPath)
        {
            string oldTag = Path.GetFileName(oldFolderPath.TrimEnd('\\', '/'));
            string newTag = Path.GetFileName(newFolderPath.TrimEnd('\\', '/'));
            foreach (var folder in folders)
                foreach (var file in folder.Files.ToArray())
                    foreach (var row in TagRows(file).Where(row => row.Tag == oldTag))
                        row.Tag = newTag;
        }

        internal IEnumerable<FileTag2> TagRows(File file)
        {
            return Entities.FileTag2.Where(row => row.PrimaryKey == file.PKFile).ToArray();
        }

        internal void AddTag(File file, string tag)
        {
            Entities.AddToFileTag2(new FileTag2 { PrimaryKey = file.PKFile, KeyType = FileTagKeyType_Old.Predefined, Tag = tag });
        }
    }
}
