/*
 * Represents a file or directory as a volume root string plus a slash-rooted path on that volume,
 * and builds a URI and a volume descriptor from those strings on first use. The constructor stores
 * its inputs as given. The first CompareTo call rebuilds path, root, URI and volume through
 * MediaPath from the local path of FindUri, and later calls reuse that state. CompareTo checks
 * path text, then the directory flag, then volume identity, and Matches turns that score into a
 * boolean. File-system queries work on the root and the path on volume joined together.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using Ellemex.Framework.SmmBasics.Helper;
using Ellemex.Framework.SmmContracts;

namespace Ellemex.Framework.SmmBasics
{
    [SuppressMessage(
        "Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling",
        Justification = "The MediaPath class is highly coupled, but the coupling is related to different SM&M concepts.")]
    public sealed class FixedDiskMediaPath : IMediaPath
    {
        /// <summary>
        /// Filled on first read of Volume from pathToVolume, or replaced during the one-time
        /// normalization in CompareTo. It stays null while FromDriveName returns null, so Volume
        /// retries on each access.
        /// </summary>
        private VolumeDescriptor volumeDescriptor;
        /// <summary>
        /// Cache for FindUri, set either there or by normalization.
        /// </summary>
        private Uri uri;
        /// <summary>
        /// Root prefix that the path on volume is appended to. It may be null, in which case
        /// ToString prints "???" and CompareTo skips normalization.
        /// </summary>
        private string pathToVolume;
        /// <summary>
        /// Set once CompareTo has normalized, so the MediaPath rebuild runs at most once per
        /// instance.
        /// </summary>
        private bool isNormalized;

        /// <summary>
        /// Only the path on volume is null-checked; the root is kept even when null, and neither
        /// string is normalized here.
        /// </summary>
        public FixedDiskMediaPath(string normalizedPathToVolume, string normalizedPathOnWindowsHardDrive, bool isDirectory = false, IPropertyKey propertyKey = null)
        {
            if (normalizedPathOnWindowsHardDrive == null)
            {
                throw new ArgumentNullException("normalizedPathOnWindowsHardDrive");
            }
            IsDirectory = isDirectory;
            PathOnVolume = normalizedPathOnWindowsHardDrive;
            pathToVolume = normalizedPathToVolume;
            PropertyKey = propertyKey;
        }

        /// <see cref="IMediaPath.PropertyKey"/>
        public IPropertyKey PropertyKey { get; private set; }

        /// <see cref="IMediaPath.Volume" />
        public IVolumeDescriptor Volume
        {
            get
            {
                if (volumeDescriptor == null)
                {
                    // FromDriveName throws ArgumentNullException when pathToVolume is null and
                    // ArgumentException when it is shorter than two characters.
                    volumeDescriptor = VolumeDescriptor.FromDriveName(pathToVolume);
                }
                return volumeDescriptor;
            }
        }

        /// <summary>
        /// Needs PathOnVolume to contain a slash; without one LastIndexOf returns -1 and Substring
        /// throws ArgumentOutOfRangeException. Example: "/dir/a.txt" gives "/dir".
        /// </summary>
        public string DirectoryName
        {
            get
            {
                // PathOnVolume starts with a root-separator "/", by definition.

                int lastSlash = PathOnVolume.LastIndexOf("/", System.StringComparison.Ordinal);
                string dir = PathOnVolume.Substring(0, lastSlash);
                // A path directly under the root, such as "/a.txt", has its last slash at index 0,
                // leaving an empty prefix that is mapped to "/".
                if (String.IsNullOrEmpty(dir))
                {
                    dir = "/"; // can't return null or empty string for dir
                }
                return dir;
            }
        }

        /// <summary>
        /// Takes everything after the last slash: "/dir/a.txt" gives "a.txt", "/dir/" gives an
        /// empty string, and a path with no slash is returned whole because lastSlash is -1.
        /// </summary>
        public string BaseName
        {
            get
            {
                int lastSlash = PathOnVolume.LastIndexOf("/", System.StringComparison.Ordinal);
                string name = PathOnVolume.Substring(lastSlash + 1);
                return name;
            }
        }

        /// <see cref="IMediaPath.IsDirectory" />
        public bool IsDirectory { get; private set; }

        /// <see cref="IMediaPath.PathOnVolume" />
        public string PathOnVolume { get; private set; }

        #region IMediaPath Member

        /// <see cref="IMediaPath.CompareTo(IMediaPath)" />
        public MatchingScore CompareTo(IMediaPath other)
        {
            if (other == null)
            {
                throw new ArgumentNullException("other");
            }
            // Normalization replaces PathOnVolume, so the text compared below is the rebuilt path
            // rather than the constructor's; a failure in FindUri or MediaPath propagates from
            // here.
            if (!isNormalized && pathToVolume != null)
            {
                // We don't trust anyone with arbitrary path components, have to normalize here.
                var path = new MediaPath(FindUri().LocalPath, IsDirectory);
                PathOnVolume = path.PathOnVolume;
                pathToVolume = path.FindPathToVolume();
                uri = path.FindUri();
                volumeDescriptor = (VolumeDescriptor)path.Volume;
                isNormalized = true;
            }
            // Path text is compared ordinally without case, so "/Dir/A.txt" and "/dir/a.txt" pass
            // this step.
            if (!PathOnVolume.Equals(other.PathOnVolume, StringComparison.OrdinalIgnoreCase))
            {
                return MatchingScore.SureMismatch;
            }
            if (other.IsDirectory != IsDirectory)
            {
                return MatchingScore.SureMismatch;
            }
            // Reached only when path and directory flag agree, so the volume score decides. When
            // pathToVolume is null no normalization ran, and Volume calls FromDriveName with null,
            // which throws.
            MatchingScore ret = Volume.CompareTo(other.Volume);
            return ret;
        }

        public void Append(string relativePathOnVolume, bool isDirectory)
        {
            throw new NotImplementedException("Can't append to a TempMediaPath.");
        }

        #endregion

        public override int GetHashCode()
        {
            return PathOnVolume.GetHashCode();
        }

        /// <see cref="IMediaPath.ToString" />
        public override string ToString()
        {
            // Example: a null root and PathOnVolume "/a.txt" give "???/a.txt".
            string volumePath = FindPathToVolume();
            if (String.IsNullOrEmpty(volumePath))
            {
                volumePath = "???";
            }
            volumePath += PathOnVolume;
            return volumePath;
        }

        public string FindPathToVolume()
        {
            return pathToVolume;
        }

        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification = "Invariant argument check with ArgumentNullException generates unhelpful message")]
        public bool IsAncestorOf(IMediaPath child)
        {
            if (child == null)
            {
                throw new ArgumentNullException("child");
            }

            // Only the paths on volume are compared; the volumes and the directory flags of both
            // sides are not consulted.
            bool ret = FileHelperEx.IsAncestorPath(PathOnVolume, child.PathOnVolume);

            return ret;
        }

        public Uri FindUri()
        {
            if (uri == null)
            {
                // Built by joining root and path as plain strings; Uri throws UriFormatException
                // if the result does not parse.
                uri = new Uri(pathToVolume + PathOnVolume);
            }
            return uri;
        }

        /// <summary>
        /// Opportunistically tries to construct a <see cref="System.Uri"/> to the real file using case-insensitive file semantics. It also tries to
        /// re-build the case of the file name. So a file name of "foo.txt" is transformed into "Foo.txt" if that file exists.
        /// This method can return partially correct results. If the file name is incorrectly spelled by its case, this method will not be able to
        /// guess the correct sensitive file name.
        /// </summary>
        /// <returns>A <see cref="System.Uri"/> which closer matches the on-disk file name of the file or directory.</returns>
        public Uri FindUriRealFileName()
        {
            Uri uri = null;
            string driveName = FindPathToVolume();
            // Without a root there is nothing to resolve, and null is returned.
            if (!string.IsNullOrEmpty(driveName))
            {
                string path = driveName + PathOnVolume;
                uri = new Uri(path);

                // The case fix is attempted only when the entry exists; otherwise the plain joined
                // URI is returned.
                bool entryMatchesOnDisk = IsDirectory ? Directory.Exists(uri.LocalPath) : File.Exists(uri.LocalPath);
                if (entryMatchesOnDisk)
                {
                    // Enhance the basename of the file to match the characters in the file system.
                    string parentDir = Path.GetDirectoryName(uri.LocalPath);
                    // The file name is passed as a search pattern, so the file system's own name
                    // matching picks the sibling; a root directory has no parent and yields no
                    // results.
                    FileSystemInfo[] results = parentDir == null
                        ? new FileSystemInfo[0]
                        : new DirectoryInfo(parentDir).GetFileSystemInfos(Path.GetFileName(uri.LocalPath));
                    // Only a single hit is used; zero or several hits (several are possible when
                    // the name contains wildcard characters) leave the path unchanged. Example: a
                    // path ending "/foo.txt" with "Foo.txt" on disk ends in "/Foo.txt".
                    if (results.Length == 1)
                    {
                        string onDiskFileName = results[0].Name;
                        // The cut is made on the URI-style string, which uses '/', not on the
                        // local path.
                        int lastSlash = path.LastIndexOf('/');
                        path = path.Substring(0, lastSlash + 1) + onDiskFileName;
                    }
                    uri = new Uri(path);
                }
            }
            return uri;
        }

        /// <see cref="IMediaPath.IsExisting" />
        public bool IsExisting()
        {
            // Checks the raw joined string, not the URI's local path as FindUriRealFileName does.
            bool entryExists = IsDirectory ? Directory.Exists(pathToVolume + PathOnVolume) : File.Exists(pathToVolume + PathOnVolume);
            return entryExists;
        }

        /// <see cref="IMediaPath.TryGetLastWriteTimeUtc" />
        public DateTime TryGetLastWriteTimeUtc()
        {
            // DateTime.MinValue stands for both a missing entry and a timestamp outside the
            // DateTime range.
            var ret = DateTime.MinValue;
            if (IsExisting())
            {
                try
                {
                    // Only ArgumentOutOfRangeException is caught here; other exceptions from the
                    // file system propagate.
                    ret = IsDirectory ? Directory.GetLastWriteTimeUtc(FindUri().LocalPath) : File.GetLastWriteTimeUtc(FindUri().LocalPath);
                }
                catch (ArgumentOutOfRangeException)
                {
                    // https://en.wikipedia.org/wiki/Year_10,000_problem
                }
            }

            return ret;
        }

        /// <see cref="IMediaPath.Matches(IMediaPath)" />
        public bool Matches(IMediaPath other)
        {
            // CompareTo may normalize this instance as a side effect; the threshold depends on
            // MatchingScore ordering ProbableMatch below the stronger scores.
            MatchingScore score = CompareTo(other);
            return score >= MatchingScore.ProbableMatch;
        }
    }
}
