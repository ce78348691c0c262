// Stand-in for the suite's media library, absent from the first commit: a folder row of a drive.
using System;
using System.Collections.Generic;
using System.Linq;
using Ellemex.Framework.MediaLibrary.Helper;

namespace Ellemex.Framework.MediaLibrary
{
    public class Folder
    {
        private Drive drive;

        internal Entities Context { get; set; }

        public long PKFolder { get; set; }

        public long FKDrive { get; set; }

        public string FolderName { get; set; }

        public long MediaObjectFolderId { get; set; }

        public Drive Drive
        {
            get { return drive ?? (Context != null ? Context.FindDrive(FKDrive) : null); }
            set
            {
                drive = value;
                if (value != null)
                    FKDrive = value.PKDrive;
            }
        }

        /// <summary>
        /// The drive under its other name (the device the folder is on).
        /// </summary>
        public Drive Device
        {
            get { return Drive; }
        }

        public IEnumerable<File> Files
        {
            get { return Context == null ? Enumerable.Empty<File>() : Context.File.Where(file => file.Folder == this); }
        }

        public static Folder CreateFolder(long pkFolder, long fkDrive, string folderName, long mediaObjectFolderId)
        {
            return new Folder { PKFolder = pkFolder, FKDrive = fkDrive, FolderName = folderName, MediaObjectFolderId = mediaObjectFolderId };
        }

        public static Folder GetFolder(Entities entities, long pkFolder)
        {
            return entities.FindFolder(pkFolder);
        }

        /// <summary>
        /// The file of this folder named like the last part of the URI (name and extension).
        /// </summary>
        public File GetFile(Uri fileUri)
        {
            string name = LibraryPathHelper.GetFileNamePart(fileUri);
            string extension = LibraryPathHelper.GetExtensionPart(fileUri);
            return Files.FirstOrDefault(file => string.Equals(file.FileName, name, StringComparison.OrdinalIgnoreCase)
                && string.Equals(file.Extension, extension, StringComparison.OrdinalIgnoreCase));
        }
    }
}
