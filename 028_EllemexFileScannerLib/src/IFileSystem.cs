/*
 * Groups the file-system queries the scanner makes, all keyed by Uri. IsDriveReady lets
 * ThumbnailExtractionTask tell a removed disk apart from a file that failed on its own.
 */
using System;
using System.Collections.Generic;

namespace Ellemex.FileScannerLib
{
    public interface IFileSystem
    {
        IEnumerable<IDirectoryInfo> GetDirectoriesRecursive(Uri rootFolder);
        Uri GetDirectoryName(Uri uri);
        string GetLocalizedFolderName(Uri uri);
        bool DirectoryExists(Uri uri);
        bool FileExists(Uri uri);
        IFileInfo GetFileInfo(Uri uri);
        bool IsInSystemFolder(Uri uri);
        bool IsDriveReady(Uri uri);
    }
}
