// Stand-in for the suite's media library, absent from the first commit: a drive row. DriveName is the
// root of the drive without its last separator ("C:" on Windows, "" for "/" elsewhere), VolumeId
// the serialized descriptor of its volume; folder names are paths on the drive ("\Photos\").
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Ellemex.Framework.MediaLibrary
{
    public class Drive
    {
        internal Entities Context { get; set; }

        public long PKDrive { get; set; }

        /// <summary>
        /// The drive's key under its other name (the device a folder is on).
        /// </summary>
        public long PKDevice
        {
            get { return PKDrive; }
        }

        public string DriveName { get; set; }

        public string VolumeId { get; set; }

        /// <summary>
        /// Set for the drive of a slow device (a phone over a slow connector).
        /// </summary>
        public bool IsSlowDevice { get; set; }

        public bool IsConnected
        {
            get { return Directory.Exists(DriveName + Path.DirectorySeparatorChar); }
        }

        public IEnumerable<Folder> Folders
        {
            get { return Context == null ? Enumerable.Empty<Folder>() : Context.Folder.Where(folder => folder.Drive == this); }
        }

        public Folder GetFolder(string folderName)
        {
            return Folders.FirstOrDefault(folder => string.Equals(folder.FolderName, folderName, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// The folder of that name and every folder below it.
        /// </summary>
        public IEnumerable<Folder> GetFoldersRecursive(string folderName)
        {
            return Folders.Where(folder => folder.FolderName.StartsWith(folderName, StringComparison.OrdinalIgnoreCase));
        }
    }
}
