using System;
using System.Collections.Generic;
using System.IO;

namespace Ellemex.Framework.Toolkit.IO
{
    /// <summary>
    /// Path helpers that work on the text of a path only; the file system is not touched.
    /// </summary>
    public static class FileHelper
    {
        /// <summary>
        /// Both '\' and '/' count as separators. Repeated separators collapse into one, "."
        /// segments are dropped, ".." removes the segment before it, and a trailing separator is
        /// removed ("C:\" gives "C:"); ".." never climbs above a drive. A rooted path keeps one
        /// leading separator, so "\\srv\x" gives "\srv\x". The result uses
        /// Path.DirectorySeparatorChar; "" stays "".
        /// </summary>
        public static string NormalizePath(string path)
        {
            if (path == null)
            {
                throw new ArgumentNullException("path");
            }

            var segments = new List<string>();
            foreach (string segment in path.Split('\\', '/'))
            {
                if (segment.Length == 0 || segment == ".")
                {
                    continue;
                }
                if (segment == ".." && segments.Count > 0 && segments[segments.Count - 1] != ".."
                    && !(segments.Count == 1 && segments[0].EndsWith(":", StringComparison.Ordinal)))
                {
                    segments.RemoveAt(segments.Count - 1);
                    continue;
                }
                segments.Add(segment);
            }

            string sep = Path.DirectorySeparatorChar.ToString();
            string result = String.Join(sep, segments.ToArray());
            bool rooted = path.Length > 0 && (path[0] == '\\' || path[0] == '/');
            return rooted ? sep + result : result;
        }

        /// <summary>
        /// Two paths name the same file when their normalized forms match, ignoring case as the
        /// Windows file systems do.
        /// </summary>
        public static bool AreEqual(string path1, string path2)
        {
            return String.Equals(NormalizePath(path1), NormalizePath(path2), StringComparison.OrdinalIgnoreCase);
        }
    }
}
