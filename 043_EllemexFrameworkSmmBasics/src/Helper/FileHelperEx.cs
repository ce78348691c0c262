/*
 * Static path utilities for media paths. They check that a Windows path has a volume root and
 * valid characters below it, and test whether one path lies under another on separator boundaries.
 * They also map a drive-letter path to its network share through the Windows WNetGetConnection
 * call, and find pairs of existing files that FileHelper.AreEqual reports as equal.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Ellemex.Framework.Toolkit;
using Ellemex.Framework.Toolkit.IO;

namespace Ellemex.Framework.SmmBasics.Helper
{
    internal static class FileHelperEx
    {
        /// <summary>
        /// Computed once when the type loads: the invalid file-name characters minus the two
        /// directory separators, so separators are allowed inside a path on a volume.
        /// </summary>
        private static readonly char[] invalidPathOnVolumeCharacters = GetInvalidPathOnVolumeCharacters();
        public static bool IsValidWindowsPathOnVolume(string pathOnVol)
        {
            int pos = pathOnVol.IndexOfAny(invalidPathOnVolumeCharacters);

            var isValid = pos == -1;
            return isValid;
        }

        private static char[] GetInvalidPathOnVolumeCharacters()
        {
            var charsWhichBelongToAPath = new[] { Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar };
            return Path.GetInvalidFileNameChars().Except(charsWhichBelongToAPath).ToArray();
        }
        public static bool IsValidWindowsAbsolutePath(string path)
        {
            bool isValid;
            string rootPath = Path.GetPathRoot(path);
            // A root of one character or none, such as "\" from "\foo" or "" from a relative path,
            // means the path has no volume and is rejected.
            if (rootPath == null || rootPath.Length <= 1)
            {
                isValid = false;
            }
            else
            {
                // For "C:\a\b" the root "C:\" is cut off and only "a\b" is checked for invalid
                // characters.
                string pathOnVol = path.Substring(rootPath.Length);
                isValid = IsValidWindowsPathOnVolume(pathOnVol);
            }
            return isValid;
        }

        private static char[] DirectorySeparatorChars = new char[] { System.IO.Path.DirectorySeparatorChar, System.IO.Path.AltDirectorySeparatorChar };
        private static bool IsDirectorySeparator(this char value)
        {
            return DirectorySeparatorChars.Contains(value);
        }


        public static bool IsAncestorPath(string ancestor, string descendant)
        {
            var isAncestorPath = false;
            // The prefix test ignores case, and the match must end on a separator, so "/a" is an
            // ancestor of "/a/b" but not of "/ab", of "/a/" or of "/a" itself.
            if (descendant.StartsWith(ancestor, StringComparison.OrdinalIgnoreCase))
            {
                // if the last character of all is already a '/', the ancestor path has to be shorter than its descendant
                // otherwise they couldn't be the same.
                if (ancestor.Last().IsDirectorySeparator())
                {
                    isAncestorPath = (descendant.Length > ancestor.Length);
                }
                else
                {
                    isAncestorPath = ((descendant.Length > ancestor.Length + 1) && (descendant[ancestor.Length].IsDirectorySeparator()));
                }
            }
            return isAncestorPath;
        }

        /// <summary>
        /// Returns null unless the path starts with a drive letter and colon on a drive mapped to a
        /// network share; otherwise it returns the share name joined with the path below the drive
        /// root.
        /// </summary>
        public static string TryGetUncPath(string originalPath)
        {
            var strPath = new StringBuilder(512);
            // Passes the buffer capacity as the in/out length WNetGetConnection expects; a return
            // of 0 means success.
            int lc = strPath.Capacity;
            string result = null;

            if (originalPath.Length > 2 && originalPath[1] == ':')
            {
                char driveLetter = originalPath[0];
                if ((driveLetter >= 'a' && driveLetter <= 'z')
                    || (driveLetter >= 'A' && driveLetter <= 'Z'))
                {
                    // 'empty' string as second param
                    int ret = NativeMethods.WNetGetConnection(originalPath.Substring(0, 2), strPath, ref lc);
                    if (ret == 0)
                    {
                        // GetFullPath resolves the path before the root is cut, so
                        // "Z:\music\a.mp3" on a drive mapped to "\\server\share" yields
                        // "\\server\share\music\a.mp3".
                        var relativeOriginalPath = Path.GetFullPath(originalPath).Substring(Path.GetPathRoot(originalPath).Length);
                        result = Path.Combine(
                                strPath.ToString().TrimEnd(),
                                relativeOriginalPath);
                    }
                    else
                    {   // Unable to get network name - just write a warning, as we can proceed with normal 
                        // read registry values from reg location.
                        Logger.Warn("WNetGetConnection returned:" + ret);
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Each pair is reported once, with the earlier file of the input order first.
        /// </summary>
        public static ICollection<KeyValuePair<String, String>> FindDuplicates(IEnumerable<String> files1)
        {
            // Code uses the C# compare operator which is "pointer comparison" respectively "exact string equality".
            var dupls = new List<KeyValuePair<string, string>>();

            IList<string> files = new List<string>();
            foreach (string file in files1)
            {
                // Directories and missing paths are dropped, and every remaining path is
                // normalized before any comparison.
                if (File.Exists(file) && !Directory.Exists(file))
                {
                    // Use normalized path 
                    string fileNorm = FileHelper.NormalizePath(file);
                    files.Add(fileNorm);
                }
            }

            // index always points just past first, so each unordered pair is compared once; three
            // files give the pairs (0,1), (0,2) and (1,2).
            var index = 1;
            foreach (string first in files)
            {
                for (int j = index; j < files.Count; j++)
                {
                    var second = files[j];
                    // Equal normalized strings are skipped, so a file listed twice is not reported
                    // as a duplicate of itself.
                    if (first != second)
                    {
                        bool equal = false;
                        equal |= FileHelper.AreEqual(first, second);
                        if (equal)
                        {
                            var c = new KeyValuePair<string, string>(first, second);
                            dupls.Add(c);
                        }
                    }
                }
                index++;
            }
            return dupls;
        }
    }
}
