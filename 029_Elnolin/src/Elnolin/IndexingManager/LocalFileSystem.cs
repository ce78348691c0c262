using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Security.AccessControl;
using Ellemex.FileScannerLib;
using Ellemex.Framework.MediaLibrary.Extensions;
using Ellemex.Framework.SmmBasics.Extensions;
using Ellemex.Framework.Toolkit;
using EvdaZa;
using EvdaZa.Diagnostics;

namespace Elnolin.IndexingManager
{
    /// <summary>
    /// Singleton IFileSystem over local disks. Every member except IsInSystemFolder rejects
    /// non-file URIs with ArgumentException.
    /// </summary>
    public class LocalFileSystem : IFileSystem
    {
        /// <summary>
        /// The static constructor builds the instance and the folder list before any member can be
        /// used.
        /// </summary>
        static LocalFileSystem()
        {
            instance = new LocalFileSystem();

            // Folders whose whole subtree is left out of directory walks. SystemFolders adds the
            // temp path to this list.
            specailFolders = new[]
                               {
                                   Environment.SpecialFolder.ApplicationData,
                                   Environment.SpecialFolder.CommonApplicationData,
                                   Environment.SpecialFolder.CommonProgramFiles,
                                   Environment.SpecialFolder.Cookies,
                                   Environment.SpecialFolder.InternetCache,
                                   Environment.SpecialFolder.LocalApplicationData,
                                   Environment.SpecialFolder.System
                               };

            Trace.SetMark(typeof(LocalFileSystem).FullName + " (.cctor)");
        }

        private LocalFileSystem()
        {
            Trace.SetMark(GetType().FullName + " (.ctor)");
        }

        #region IFileSystem Members

        /// <summary>
        /// Yields the root and all its subfolders depth first. IO-related failures cut off only the
        /// affected branch. Any other exception propagates.
        /// </summary>
        public IEnumerable<IDirectoryInfo> GetDirectoriesRecursive(Uri rootFolder)
        {
            if (rootFolder == null)
            {
                throw new ArgumentNullException("rootFolder");
            }

            if (!rootFolder.IsFile)
            {
                throw new ArgumentException("LocalFileSystem only works with file uris", "rootFolder");
            }

            try
            {
                return GetDirectoriesRecursive(new DirectoryInfo(rootFolder.LocalPath));
            }
            catch (Exception e)
            {
                if (!e.IsIORelatedException())
                {
                    throw;
                }
            }

            return new IDirectoryInfo[0];
        }

        /// <summary>
        /// The walk is lazy, so nothing touches the disk until enumeration. A folder that is
        /// special, hidden, system, over-long or unreadable ends only its own branch.
        /// </summary>
        private IEnumerable<IDirectoryInfo> GetDirectoriesRecursive(DirectoryInfo directory)
        {
            System.IO.DirectoryInfo[] subDirectories = null;
            // C# forbids yield return inside a try that has a catch. So the checks and the listing
            // run here, and the results are yielded after the block.
            try
            {
                // Special folders and the temp path are skipped along with everything below them.
                if (IsInSystemFolder(new Uri(directory.FullName)))
                {
                    yield break;
                }
                if (((directory.Attributes & FileAttributes.Hidden) != 0) || ((directory.Attributes & FileAttributes.System) != 0))
                {
                    // A drive root is kept even when it is flagged hidden or system, otherwise a
                    // whole volume would be skipped. Example: for C:\ the Root is also C:\, so
                    // isRootDirectory is true.
                    bool isRootDirectory = directory.Root.FullName.Equals(directory.FullName, StringComparison.OrdinalIgnoreCase);
                    if (!isRootDirectory)
                    {
                        yield break;
                    }
                }

                subDirectories = directory.GetDirectories();
            }
            catch(PathTooLongException pathTooLongException)
            {
                // An over-long path is logged as a warning rather than an error, and its branch is
                // dropped.
                System.Diagnostics.Trace.TraceWarning(string.Format(System.Globalization.CultureInfo.InvariantCulture, "Path Is Too Long: {0}", pathTooLongException));
                yield break;
            }
            catch (Exception e)
            {
                string path = string.Empty;
                if(directory != null)
                {
                    path = string.IsNullOrEmpty(directory.FullName) ? string.Empty : directory.FullName;
                }
                System.Diagnostics.Trace.TraceError("Unable to get subfolders of [" + path + "]:" + e.ToString());
                // Only IO-related failures are swallowed. Anything else is rethrown after it has
                // been logged.
                if (!e.IsIORelatedException())
                {
                    throw;
                }
                yield break;
            }

            // A parent is yielded before its subfolders, so callers see a pre-order walk.
            yield return new LocalFSDirectoryInfo(directory);

            if (subDirectories == null)
            {
                yield break;
            }
            
            foreach (var subDirectory in subDirectories)
            {
                foreach (var recursiveDirectory in GetDirectoriesRecursive(subDirectory))
                {
                    yield return recursiveDirectory;
                }
            }
        }

        public Uri GetDirectoryName(Uri uri)
        {
            if (uri == null)
            {
                throw new ArgumentNullException("uri");
            }
            if (!uri.IsFile)
            {
                throw new ArgumentException("LocalFileSystem only works with file uris", "uri");
            }

            return new Uri(Path.GetDirectoryName(uri.LocalPath).AddTrailingDirectorySeparator());
        }

        public string GetLocalizedFolderName(Uri uri)
        {
            if (uri == null)
            {
                throw new ArgumentNullException("uri");
            }
            if (!uri.IsFile)
            {
                throw new ArgumentException("LocalFileSystem only works with file uris", "uri");
            }

            return ShellHelper.GetLocalizedFolderName(uri.LocalPath);
        }

        public bool DirectoryExists(Uri uri)
        {
            if (uri == null)
            {
                throw new ArgumentNullException("uri");
            }
            if (!uri.IsFile)
            {
                throw new ArgumentException("LocalFileSystem only works with file uris", "uri");
            }

            return Directory.Exists(uri.LocalPath);
        }

        public IFileInfo GetFileInfo(Uri uri)
        {
            if (uri == null)
            {
                throw new ArgumentNullException("uri");
            }
            if (!uri.IsFile)
            {
                throw new ArgumentException("LocalFileSystem only works with file uris", "uri");
            }

            try
            {
                return new LocalFSFileInfo(new FileInfo(uri.LocalPath));
            }
            catch (Exception e)
            {
                if (!e.IsIORelatedException())
                {
                    throw;
                }
            }

            // Returns null rather than throwing when an IO-related error stops the wrapper from
            // being built, so callers must check for null.
            return null;
        }

        public bool FileExists(Uri uri)
        {
            if (uri == null)
            {
                throw new ArgumentNullException("uri");
            }
            if (!uri.IsFile)
            {
                throw new ArgumentException("LocalFileSystem only works with file uris", "uri");
            }

            return File.Exists(uri.LocalPath);
        }

        /// <summary>
        /// Does not require a file URI. The local path is compared against each special folder and
        /// the temp path.
        /// </summary>
        public bool IsInSystemFolder(Uri uri)
        {
            if (uri == null)
            {
                throw new ArgumentNullException("uri");
            }

            var uriPath = uri.LocalPath;
            return SystemFolders.Any(systemFolder => uriPath.IsInsideFolder(systemFolder));
        }
    
        #endregion

        #region Singleton pattern

        private static LocalFileSystem instance;

        public static LocalFileSystem Instance
        {
            get { return instance; }
        }

        #endregion

        /// <summary>
        /// Paths are re-read on every enumeration, so they reflect the current environment and
        /// user.
        /// </summary>
        private static IEnumerable<string> SystemFolders
        {
            get
            {
                foreach(var specailFolder in specailFolders)
                {
                    yield return Environment.GetFolderPath(specailFolder);
                }

                yield return Path.GetTempPath();
            }
        }

        private static Environment.SpecialFolder[] specailFolders;

        #region IFileSystem Members


        public bool IsDriveReady(Uri uri)
        {
            if (uri == null)
            {
                throw new ArgumentNullException("uri");
            }

            if (uri.IsFile)
            {
                return FileOperations.IsDriveReady(uri.LocalPath);
            }

            throw new ArgumentException("File uri expected");
        }

        #endregion
    }

    /// <summary>
    /// Adapts System.IO.DirectoryInfo to IDirectoryInfo.
    /// </summary>
    class LocalFSDirectoryInfo : IDirectoryInfo
    {
        private DirectoryInfo directoryInfo;
        
        #region IDirectoryInfo Members

        public LocalFSDirectoryInfo(DirectoryInfo directoryInfo)
        {
            this.directoryInfo = directoryInfo;
        }

        public Uri Uri
        {
            get { return new Uri(directoryInfo.FullName); }
        }
        
        public string Name
        {
            get { return directoryInfo.Name; }
        }

        public IEnumerable<IFileInfo> GetFiles()
        {
            try
            {
                // GetFiles lists eagerly, so listing errors land in the catch below. Only the
                // wrapping into LocalFSFileInfo runs lazily.
                return directoryInfo.GetFiles().Select(file => { 
                                                               return new LocalFSFileInfo(file); 
                                                               });
            }
            catch (Exception e)
            {
                var path = string.Empty;
                if (directoryInfo != null)
                {
                    path = string.IsNullOrEmpty(directoryInfo.FullName) ? string.Empty : directoryInfo.FullName;
                }
                System.Diagnostics.Trace.TraceError("Unable to get files in folder [" + path + "]:"+e.ToString());
                if (!e.IsIORelatedException())
                {
                    throw;
                }
            }

            // Empty result after an IO-related failure has been logged.
            return new IFileInfo[0];
        }

        #endregion
    }

    class LocalFSFileInfo : IFileInfo
    {
        private FileInfo fileInfo;

        #region IFileInfo Members

        public LocalFSFileInfo(FileInfo fileInfo)
        {
            this.fileInfo = fileInfo;
        }

        public Uri Uri
        {
            get { return new Uri(fileInfo.FullName); }
        }

        public string Name
        {
            get { return fileInfo.Name; }
        }

        public string Extension
        {
            get { return fileInfo.Extension; }
        }

        public long Length
        {
            get { return fileInfo.Length; }
        }

        public bool Exists
        {
            get { return fileInfo.Exists; }
        }

        public DateTime LastWriteTimeUtc
        {
            get
            {
                return fileInfo.SafeLastWriteTimeUtc();
            }
        }

        public DateTime CreationTimeUtc
        {
            get
            {
                return fileInfo.SafeCreationTimeUtc();
            }
        }

        public bool IsSystemOrHidden
        {
            // True when either the hidden flag or the system flag is set.
            get { return !((fileInfo.Attributes & (FileAttributes.Hidden | FileAttributes.System)) == 0); }
        }

        public void Delete()
        {
            fileInfo.Delete();
        }

        public bool IsDriveReady
        {
            // Goes through the shared LocalFileSystem instance, using a Uri built fresh from the
            // full name on each call.
            get { return LocalFileSystem.Instance.IsDriveReady(Uri); }
        }

        #endregion
    }
}
