// Stand-in for the suite's media library, absent from the first commit: how the library splits a
// path into its rows' parts. A folder name is the folder's path on its drive with a separator at
// both ends ("C:\Photos\Trip" gives "\Photos\Trip\", "/home/a" gives "/home/a/"); file names are
// stored without and extensions with their dot.
using System;
using System.IO;

namespace Ellemex.Framework.MediaLibrary.Helper
{
    public static class LibraryPathHelper
    {
        public static string GetFileNamePart(Uri uri)
        {
            return Path.GetFileNameWithoutExtension(PathOf(uri).TrimEnd('\\', '/'));
        }

        public static string GetExtensionPart(Uri uri)
        {
            return Path.GetExtension(PathOf(uri).TrimEnd('\\', '/'));
        }

        public static string GetFolderNamePart(Uri folderUri)
        {
            string path = FolderPathOf(folderUri);
            if (!folderUri.IsFile)
                return path;
            return path.Substring(Path.GetPathRoot(path).Length - 1);
        }

        /// <summary>
        /// The folder name on the named drive ("C:"); a path off that drive gives its own.
        /// </summary>
        public static string GetFolderNamePart(string driveName, Uri folderUri)
        {
            string path = FolderPathOf(folderUri);
            if (folderUri.IsFile && !string.IsNullOrEmpty(driveName) && path.StartsWith(driveName, StringComparison.OrdinalIgnoreCase))
                return path.Substring(driveName.Length);
            return GetFolderNamePart(folderUri);
        }

        public static string GetLocalFolderNamePart(string folderPath)
        {
            return GetFolderNamePart(new Uri(folderPath));
        }

        /// <summary>
        /// The drive a path is on: the root of a local path without its last separator ("C:", ""
        /// for "/"); for a device path, the device's root URI ("usb://SN1/").
        /// </summary>
        public static string GetDriveNamePart(Uri uri)
        {
            if (!uri.IsFile)
                return uri.GetLeftPart(UriPartial.Authority) + "/";
            string root = Path.GetPathRoot(uri.LocalPath);
            return root.TrimEnd('\\', '/');
        }

        private static string PathOf(Uri uri)
        {
            return uri.IsFile ? uri.LocalPath : Uri.UnescapeDataString(uri.AbsolutePath);
        }

        private static string FolderPathOf(Uri uri)
        {
            string path = PathOf(uri);
            char separator = uri.IsFile ? Path.DirectorySeparatorChar : '/';
            return path.EndsWith(separator.ToString(), StringComparison.Ordinal) ? path : path + separator;
        }
    }
}
