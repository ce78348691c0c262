// Stand-in for the suite's media library, absent from the first commit: path helpers on strings.
using System;
using System.IO;

namespace Ellemex.Framework.MediaLibrary.Extensions
{
    public static class StringExtensions
    {
        public static string AddTrailingDirectorySeparator(this string path)
        {
            return path.EndsWith(Path.DirectorySeparatorChar.ToString(), StringComparison.Ordinal) ? path : path + Path.DirectorySeparatorChar;
        }

        public static string RemoveTrailingDirectorySeparator(this string path)
        {
            return path.TrimEnd(Path.DirectorySeparatorChar);
        }

        public static string AddTrailingAltDirectorySeparator(this string path)
        {
            return path.EndsWith("/", StringComparison.Ordinal) ? path : path + "/";
        }

        public static string RemoveTrailingAltDirectorySeparator(this string path)
        {
            return path.TrimEnd('/');
        }

        public static string RemoveAnyTrailingDirectorySeparator(this string path)
        {
            return path.TrimEnd('/', '\\');
        }

        /// <summary>
        /// True for the folder itself and every path below it; an empty folder contains nothing.
        /// </summary>
        public static bool IsInsideFolder(this string path, string folder)
        {
            if (string.IsNullOrEmpty(folder))
                return false;
            string inner = folder.RemoveAnyTrailingDirectorySeparator();
            return string.Equals(path.RemoveAnyTrailingDirectorySeparator(), inner, StringComparison.OrdinalIgnoreCase)
                || path.StartsWith(inner + Path.DirectorySeparatorChar, StringComparison.OrdinalIgnoreCase);
        }
    }
}
