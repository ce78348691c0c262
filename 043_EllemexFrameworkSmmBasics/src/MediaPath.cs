/*
 * Represents a media item as a volume descriptor plus a path on that volume, kept with forward
 * slashes and a leading '/'. Instances are built from a volume and a relative path, from a Windows
 * absolute path turned into a Uri, or from a Uri whose volume CachedVolumeIdPathMapper resolves.
 * Comparison first tries the root paths of remote drives, then case-insensitive path text and the
 * directory flag, and finally takes its score from the volume descriptors. URIs, existence and
 * timestamps are found by joining the volume's current location with the path on volume, using the
 * file system for file URIs and the NMDS directory entry interfaces otherwise.
 */
using System;
using System.IO;
using System.Text;
using Ellemex.Framework.SmmBasics.Helper;
using Ellemex.Framework.SmmContracts;
using Ellemex.Framework.Toolkit.IO;
using NMDataServicesLib;
using System.Collections.Generic;

namespace Ellemex.Framework.SmmBasics
{
    /// <summary>
    /// Provides methods to manipulate a media item UNC-paths which can include
    /// invalid UNC-path's (e.g. volume path does not exist)
    /// </summary>
    public class MediaPath : IMediaPath
    {
        /// <summary>
        /// Drive type property value that marks a volume as remote for TrytoCompareNetworkPath.
        /// </summary>
        private const string remoteDriveType = "drv_remote";
        /// <summary>
        /// Holds the concrete VolumeDescriptor that CompareTo, FindPathToVolume and the drive type
        /// lookups all call through.
        /// </summary>
        private VolumeDescriptor volumeDescriptor;

        /// <summary>
        /// Creates MediaPath from a IVolumeDescriptor object and a relative local path
        /// </summary>
        public MediaPath(IVolumeDescriptor volumeDescriptor, string pathOnVolume, bool isDirectory = false)
        {
            if (volumeDescriptor == null)
            {
                throw new ArgumentNullException("volumeDescriptor");
            }

            if (pathOnVolume == null)
            {
                throw new ArgumentNullException("pathOnVolume");
            }

            // Accepts only letters, digits and the extra characters listed in UriHelper, so spaces
            // and backslashes are rejected; CreateFromWindowsPath converts and escapes them before
            // calling here.
            if (!UriHelper.ContainsStringOnlyCharactersAllowedInUri(pathOnVolume))
            {
                throw new ArgumentException("disallowed characters for uri", "pathOnVolume");
            }


            // The as cast keeps only VolumeDescriptor instances; any other IVolumeDescriptor
            // implementation is stored as null.
            this.volumeDescriptor = volumeDescriptor as VolumeDescriptor;
            PathOnVolume = pathOnVolume;
            IsDirectory = isDirectory;

            Normalize();
        }

        /// <summary>
        /// The Windows path is checked and turned into a Uri first, and the Uri constructor then
        /// resolves its volume.
        /// </summary>
        public MediaPath(string path, bool isDirectory = false)
            : this(UriFromWindowsPath(path), isDirectory)
        {
        }

        /// <summary>
        /// Creates MediaPath from a IVolumeDescriptor object and a windows shell path
        /// </summary>
        /// <remarks>
        ///   - replaces special characters (like ' ') with a percent encoded string (like '%20')
        /// </remarks>
        public static MediaPath CreateFromWindowsPath(IVolumeDescriptor volume, string pathOnVolume, bool isDirectory = false)
        {
            // Normalizing before the constructor's character check turns each backslash into '/'
            // and a space into "%20".
            pathOnVolume = NormalizeWindowsPath(pathOnVolume, true);

            MediaPath mediaPath = new MediaPath(volume, pathOnVolume, isDirectory);
            return mediaPath;
        }

        public static string NormalizeWindowsPath(string pathOnVolume, bool withLeadingSlash)
        {
            pathOnVolume = NormalizePathOnVolume(pathOnVolume, withLeadingSlash);
            return EscapePath(pathOnVolume);
        }

        public static string EscapePath(string path)
        {
            path = Uri.EscapeUriString(path);
            // EscapeUriString leaves '#' as it is, so it is escaped here; otherwise the Uri would
            // read everything after it as a fragment.
            path = path.Replace("#", "%23");

            return path;
        }

        /// <summary>
        /// Creates a MediaPath containing the volume path and a relative file path
        /// from an absolute file UNC-path, this includes volume pathes not existing.
        /// This means even if the volume path does not exist
        /// the returned MediaPath object contains the volume path and the relative path.
        /// </summary>
        public MediaPath(Uri uri, bool isDirectory = false)
        {
            if (uri == null)
            {
                throw new ArgumentNullException("uri");
            }

            try
            {
                IsDirectory = isDirectory;

                // The mapper splits the URI into the volume's location and the rest; the text
                // after PathToVolume becomes the path on volume. A mapping failure surfaces as
                // MediaPathException.
                VolumePathInfo volumePathInfo = CachedVolumeIdPathMapper.GetVolumeAndPathInfo(uri);
                PathOnVolume = uri.AbsoluteUri.Substring(volumePathInfo.PathToVolume.Length);

                this.volumeDescriptor = new VolumeDescriptor(volumePathInfo.VolumeInfo);
                Normalize();
            }
            catch (VolumeIdPathMapperException ex)
            {
                var msg = "Can't create MediaPath object from path :'" + uri.AbsoluteUri + "'";
                throw new MediaPathException(msg, ex);
            }
        }

        private void Normalize()
        {
            PathOnVolume = NormalizePathOnVolume(PathOnVolume, true);
        }

        /// <summary>
        /// Converts backslashes to '/'. With withLeadingSlash, empty input gives "/" and "a/b"
        /// gives "/a/b"; without it, one leading '/' is removed, so "/a/b" gives "a/b".
        /// </summary>
        public static string NormalizePathOnVolume(string pathOnVolume, bool withLeadingSlash)
        {
            StringBuilder strPath = new StringBuilder(FileHelper.NormalizePath(pathOnVolume));
            // Literal separators: Mono with MONO_IOMAP sets AltDirectorySeparatorChar to '\\'.
            strPath.Replace('\\', '/');

            if (withLeadingSlash)
            {
                if (strPath.Length == 0)
                {
                    return "/";
                }

                if (strPath[0] != '/')
                {
                    strPath.Insert(0, '/');
                }
            }
            else if ((strPath.Length > 0) && (strPath[0] == '/'))
            {
                strPath.Remove(0, 1);
            }
            pathOnVolume = strPath.ToString();
            return pathOnVolume;
        }

        /// <summary>
        /// Prepares a Windows absolute path for the Uri constructor: "\\?\UNC\server\share" is
        /// shortened to "\\server\share", and the result is normalized.
        /// </summary>
        private static string NormalizePath(string path)
        {
            bool isNetwPath = path.StartsWith(@"\\", StringComparison.OrdinalIgnoreCase);

            if (isNetwPath && path.StartsWith(@"\\?\UNC", StringComparison.OrdinalIgnoreCase))
            {
                path = path.Replace(@"\\?\UNC\", @"\\");
            }
            
            StringBuilder strPath = new StringBuilder(FileHelper.NormalizePath(path));

            // If the normalized text no longer has a backslash in second place, one is inserted in
            // front so the path keeps its double-backslash network prefix.
            if (isNetwPath && strPath.Length > 1 && strPath[1] != '\\')
            {
                strPath.Insert(0, '\\');
            }
            if (strPath.Length == 2 && strPath[1] == ':')
            {   // normalize a root drive path, e.g. "C:"  => "C:/"
                strPath.Append("/");
            }
            // Index 1 of the literal is '\' and index 0 is '/', so this turns every backslash into
            // '/'.
            strPath.Replace(@"/\"[1], @"/\"[0]);
            return strPath.ToString();
        }

        public IVolumeDescriptor Volume
        {
            get
            {
                return volumeDescriptor;
            }
        }


        public string DirectoryName
        {
            get
            {
                // Relies on the leading '/' that normalization adds: "/music/a.mp3" gives
                // "/music", and "/a.mp3" gives "" before the check below turns it into "/".
                int lastDirSeparatorIdx = PathOnVolume.LastIndexOf("/", StringComparison.Ordinal);
                string directoryName = PathOnVolume.Substring(0, lastDirSeparatorIdx);

                if (string.IsNullOrEmpty(directoryName))
                {
                    directoryName = "/";
                }

                return directoryName;
            }
        }

        public string BaseName
        {
            get
            {
                // "/music/a.mp3" gives "a.mp3"; the root "/" gives an empty name.
                int lastDirSeparatorIdx = PathOnVolume.LastIndexOf("/", StringComparison.Ordinal);
                string baseName = PathOnVolume.Substring(lastDirSeparatorIdx + 1);

                return baseName;
            }
        }

        public bool IsDirectory { get; private set; }

        public string PathOnVolume { get; private set; }


        /// <returns>The return value is positive if the object is equal to other ("greater than").
        /// It is negative if the object is less than other.
        /// If the objects are identical, 0 will be returned.
        /// </returns>
        /// <exception cref="ArgumentNullException">other is null</exception>
        public MatchingScore CompareTo(IMediaPath other)
        {
            if (other == null)
            {
                throw new ArgumentNullException("other");
            }

            // If both volumes are remote drives, their root paths decide first. None ends the
            // comparison, and ProbableMatch skips the path-text check below. Undefined, when not
            // both are remote, goes on to the normal checks.
            MatchingScore result = TrytoCompareNetworkPath(other);
            if (result == MatchingScore.None)
            {
                return result;
            }

            //Ticket Id: single.8623 compare the paths even if they differ by case
            if (!PathOnVolume.Equals(other.PathOnVolume, StringComparison.OrdinalIgnoreCase) && result != MatchingScore.ProbableMatch)
            {
                return MatchingScore.None;
            }
            // A file and a directory with the same path never match.
            if (other.IsDirectory != IsDirectory)
            {
                return MatchingScore.None;
            }


            // we only can find a higher matching score from the volume descriptors
            MatchingScore volCmpRes = MatchingScore.Undefined;
            // The final score always comes from the volume descriptors, even after a remote-path
            // ProbableMatch.
            volCmpRes = volumeDescriptor.CompareTo(other.Volume);
            return volCmpRes;
        }

        /// <summary>
        /// Appends a relative path to the current path
        /// </summary>
        /// <exception cref="MediaPathException">The current path denotes a file</exception>
        public void Append(string relativePathOnVolume, bool isDirectory)
        {
            // Joins with '/' unless the current path is the root: "/music" plus "a.mp3" gives
            // "/music/a.mp3", and "/" plus "a.mp3" gives "/a.mp3". The appended text is used as
            // given, and the directory flag becomes the new item's.
            if (!IsDirectory)
            {
                throw new MediaPathException("Can't append to a file.");
            }

            if (PathOnVolume != "/")
            {
                PathOnVolume = PathOnVolume + "/" + relativePathOnVolume;
            }
            else
            {
                PathOnVolume += relativePathOnVolume;
            }
            IsDirectory = isDirectory;
        }

        public override int GetHashCode()
        {
            // Depends only on PathOnVolume, so two paths on different volumes can share a hash.
            return PathOnVolume.GetHashCode();
        }

        public override string ToString()
        {
            string str = FindPathToVolume();
            if (string.IsNullOrEmpty(str))
            {
                // When the volume's location can't be found, the string starts with "???" instead.
                str = "???";
            }
            str += PathOnVolume;
            return str;
        }


        public string FindPathToVolume()
        {
            return volumeDescriptor.FindPathToVolume();
        }

        public bool IsAncestorOf(IMediaPath child)
        {
            if (child == null)
            {
                throw new ArgumentNullException("child");
            }

            var isAncestor = FileHelperEx.IsAncestorPath(PathOnVolume, child.PathOnVolume);
            return isAncestor;
        }

        public Uri FindUri()
        {
            // Returns null when the volume's current location can't be found; otherwise it returns
            // that location followed by the path on volume, which starts with '/'.
            Uri uri = null;
            string volPath = FindPathToVolume();
            if (!string.IsNullOrEmpty(volPath))
            {
                uri = new Uri(volPath + PathOnVolume);
            }
            return uri;
        }

        /// <summary>
        /// Recurses up to the root, then rebuilds the path from the spelling the file system
        /// reports for each directory, found by searching the parent for that name; the root keeps
        /// the spelling it was given.
        /// </summary>
        private static string GetProperDirectoryCapitalization(DirectoryInfo dirInfo)
        {
            DirectoryInfo parentDirInfo = dirInfo.Parent;
            if (parentDirInfo == null)
            {
                return dirInfo.Name;
            }

            // Determine "proper" folder capitalization!
            return Path.Combine(GetProperDirectoryCapitalization(parentDirInfo),
                            parentDirInfo.GetDirectories(dirInfo.Name)[0].Name);
        }

        /// <summary>
        /// Gives the on-disk capitalization of an existing file or directory, and an empty string
        /// when neither exists.
        /// </summary>
        private static string GetProperPathCapitalization(string localPath)
        {
            if (File.Exists(localPath))
            {
                var fileInfo = new FileInfo(localPath);
                DirectoryInfo dirInfo = fileInfo.Directory;
                return Path.Combine(GetProperDirectoryCapitalization(dirInfo), dirInfo.GetFiles(fileInfo.Name)[0].Name);
            }

            if (Directory.Exists(localPath))
            {
                var dirInfo = new DirectoryInfo(localPath);
                return GetProperDirectoryCapitalization(dirInfo);
            }

            return String.Empty;
        }

        public Uri FindUriRealFileName()
        {
            Uri uri = null;
            string volPath = FindPathToVolume();
            if (!string.IsNullOrEmpty(volPath))
            {
                string unifiedPath = volPath + PathOnVolume;

                uri = new Uri(unifiedPath);
                // For local files the URI is rebuilt with the on-disk capitalization; if the item
                // no longer exists, the URI built from the path is kept.
                if (uri.IsFile)
                {
                    unifiedPath = GetProperPathCapitalization(uri.LocalPath);
                    if (!string.IsNullOrEmpty(unifiedPath))
                    {
                        uri = new Uri(unifiedPath);
                    }
                }
                else
                {
                    // For other URIs, NMDS is asked for the entry's own URI; a missing entry or an
                    // empty answer keeps the URI built from the path.
                    bool found = false;
                    string finalUri = null;
                    try
                    {
                        var nmdsDirEntrySourceInfo = UriAccessFactory.OpenUriAs<INMDSDirEntrySourceInfo>(uri);
                        finalUri = nmdsDirEntrySourceInfo.GetUri();
                        found = true;
                    }
                    catch (FileNotFoundException)
                    {
                        found = false;
                    }

                    if (found && !String.IsNullOrEmpty(finalUri))
                    {
                        uri = new Uri(finalUri);
                    }
                }
            }
            return uri;
        }

        public virtual bool IsExisting()
        {
            Uri itemUri = FindUri();
            var isExisting = false;

            if (itemUri != null)
            {
                if (itemUri.IsFile)
                {
                    // Local URIs use the file system check that fits IsDirectory; any other URI is
                    // opened through NMDS.
                    isExisting = IsDirectory ? Directory.Exists(itemUri.LocalPath) : File.Exists(itemUri.LocalPath);
                }
                else
                {
                    // try opening the uri to determine if the uri exists in that volume
                    isExisting = NonlocalIsExisting(itemUri);
                }
            }
            return isExisting;
        }

        protected static bool NonlocalIsExisting(Uri itemUri)
        {
            // Only FileNotFoundException gives false; a successful open counts as existing, and
            // other exceptions reach the caller.
            bool isExisting = true;
            try
            {
                // try opening the uri to determine if the uri exists in that volume
                var directoryEntryInfo = UriAccessFactory.OpenUriAs<INMDSDirEntryBasicInfo>(itemUri);
                uint fileAttribs = directoryEntryInfo.GetAttributes();
            }
            catch (FileNotFoundException)
            {
                // File not found. Happens e.g. if item was renamed or deleted in the meantime
                isExisting = false;
            }
            return isExisting;
        }

        public virtual DateTime TryGetLastWriteTimeUtc()
        {
            // DateTime.MinValue means unknown: the volume location was not found, the local item
            // is missing, or the stored time is out of range.
            DateTime lastWriteTimeUtc = DateTime.MinValue;

            Uri itemUri = FindUri();
            if (itemUri != null)
            {
                if (itemUri.IsFile)
                {
                    if (IsExisting())
                    {
                        try
                        {
                            lastWriteTimeUtc = IsDirectory ? Directory.GetLastWriteTimeUtc(itemUri.LocalPath) : File.GetLastWriteTimeUtc(itemUri.LocalPath);
                        }
                        catch (ArgumentOutOfRangeException)
                        {
                            //Ignore random non-parsable characters
                        }
                    }
                }
                else
                {
                    lastWriteTimeUtc = TryNonlocalGetLastWriteTimeUtc(itemUri);
                }
            }
            return lastWriteTimeUtc;
        }

        protected static DateTime TryNonlocalGetLastWriteTimeUtc(Uri itemUri)
        {
            DateTime lastWriteTimeUtc = DateTime.MinValue;
            try
            {
                if (itemUri != null)
                {
                    var directoryEntryInfo = UriAccessFactory.OpenUriAs<INMDSDirEntryBasicInfo>(itemUri);
                    NMDSTimeStamp ftCreationTime;
                    NMDSTimeStamp ftLastWriteTime;
                    NMDSTimeStamp ftLastChangedTime;
                    directoryEntryInfo.GetFileTimes(out ftCreationTime, out ftLastWriteTime, out ftLastChangedTime);
                    try
                    {
                        // Joins the two 32-bit halves of the file time. The low half is cast to
                        // uint so a negative lLow is not subtracted: lHigh 1 and lLow -1 give
                        // 0x1FFFFFFFF.
                        lastWriteTimeUtc =
                            DateTime.FromFileTimeUtc((((long)ftLastWriteTime.lHigh) << 32) + ((uint) (ftLastWriteTime.lLow)));
                    }
                    catch (ArgumentOutOfRangeException)
                    {
                        //Ignore random non-parsable characters
                    }
                }
            }
            catch (FileNotFoundException)
            {
                // File not found. Happens e.g. if item was renamed or deleted in the meantime
            }
            return lastWriteTimeUtc;
        }



        /// <summary>
        /// Compares two media paths.
        /// </summary>
        /// <param name="other">Target path to be compared with.</param>
        /// <returns>True is both paths are equal. Otherwise it returns false.</returns>
        public bool Matches(IMediaPath other)
        {
            MatchingScore result = CompareTo(other);
            // Counts ProbableMatch and every higher score as a match.
            return result >= MatchingScore.ProbableMatch;
        }

        private static Uri UriFromWindowsPath(string path)
        {
            // Throws MediaPathException for a path without a volume root or with invalid
            // characters below the root, and wraps any Uri parse error the same way.
            if (!FileHelperEx.IsValidWindowsAbsolutePath(path))
            {
                var csg = "No valid absolute windows path: '" + path + "'";
                throw new MediaPathException(csg);
            }
            try
            {
                path = NormalizePath(path);
                return new Uri(path);
            }
            catch (UriFormatException ex)
            {
                var csg = "Can't create MediaPath object from path :'" + path + "'";
                throw new MediaPathException(csg, ex);
            }
        }

        /// <summary>
        /// Some network path is different in UNC and drive if mapped to drive, same as it with username.
        /// These code is used to compare the network path relatively accurately.
        /// </summary>
        /// <returns>
        /// If the objects are identical, there is will return ProbableMatch.
        /// otherwise, return None, mean no need to compare by object.
        /// </returns>
        /// <param name="other"></param>
        MatchingScore TrytoCompareNetworkPath(IMediaPath other)
        {
            MatchingScore result = MatchingScore.Undefined;

            // Returns Undefined unless both volumes report the remote drive type, so local volumes
            // fall back to the normal comparison.
            string localDriveType = volumeDescriptor.GetPropertyValue("NMDS.Vid.DriveType");
            if (string.IsNullOrEmpty(localDriveType) || !remoteDriveType.Equals(localDriveType))
            {
                return result;
            }

            string otherDriveType = other.Volume.GetPropertyValue("NMDS.Vid.DriveType");
            if (string.IsNullOrEmpty(otherDriveType) || !remoteDriveType.Equals(otherDriveType))
            {
                return result;
            }

            // The root path is ":/_/", the byfile path is "/ddd" if it exist.
            // Here delete the ':' path
            var localPathOnVolume = PathOnVolume;
            localPathOnVolume = localPathOnVolume.Substring(1);
            localPathOnVolume = localPathOnVolume.Replace(Path.AltDirectorySeparatorChar, Path.DirectorySeparatorChar);
            
            var otherPathOnVolume = other.PathOnVolume;
            otherPathOnVolume = otherPathOnVolume.Substring(1);
            otherPathOnVolume = otherPathOnVolume.Replace(Path.AltDirectorySeparatorChar, Path.DirectorySeparatorChar);
            
            // Joins each volume's root path property with its path, the first character dropped
            // and '/' turned into the platform separator. On Windows, root "\\srv\share" with
            // "/music/a.mp3" gives "\\srv\share\music\a.mp3", and the two results are compared
            // ignoring case.
            var localRootPath = Path.Combine(volumeDescriptor.GetPropertyValue("NMDS.Vid.RootPath"), localPathOnVolume);
            var otherRootPath = Path.Combine(other.Volume.GetPropertyValue("NMDS.Vid.RootPath"), otherPathOnVolume);
            if (String.Compare(localRootPath, otherRootPath, StringComparison.OrdinalIgnoreCase) == 0)
            {
                result = MatchingScore.ProbableMatch;
            }
            else
            {
                result = MatchingScore.None;
            }

            return result;
        }
    }


    /// <summary>
    /// Sends every existence and timestamp check through NMDS, so items with local file URIs are
    /// also checked by the nonlocal route.
    /// </summary>
    public class NonlocalMediaPathTester : MediaPath
    {
        public NonlocalMediaPathTester(string windowsPath, bool isDirectory = false)
            : base(windowsPath, isDirectory)
        {
        }

        public NonlocalMediaPathTester(IVolumeDescriptor volumeDescriptor, string pathOnVolume, bool isDirectory = false)
            : base(volumeDescriptor, pathOnVolume, isDirectory)
        { 
        }

        public override bool IsExisting()
        {
            var isExisting = NonlocalIsExisting(FindUri());
            return isExisting;
        }

        public override DateTime TryGetLastWriteTimeUtc()
        {
            DateTime lastWriteTimeUtc = TryNonlocalGetLastWriteTimeUtc(FindUri());
            return lastWriteTimeUtc;
        }
    }
}
