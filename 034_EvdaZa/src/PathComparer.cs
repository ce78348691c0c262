/*
 * Compares file-system paths ignoring letter case and trailing directory separators, serving both
 * as an equality comparer (for dictionaries and sets) and as an ordering comparer. Every operation
 * first normalizes its arguments, so equal paths also hash equally.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace EvdaZa
{
    public class PathComparer : IEqualityComparer<string>, IComparer<string>
    {
        public PathComparer()
        {
        }
        /// <summary>
        /// Strips all trailing separators and upper-cases invariantly, e.g. "c:\temp\\" and
        /// "C:\TEMP" both become "C:\TEMP"; a null argument throws here.
        /// </summary>
        private static string Normalize(string value)
        {
            return value.TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar).ToUpperInvariant();
        }
        public static bool Equals(string left, string right)
        {
            return (Normalize(left).Equals(Normalize(right), StringComparison.Ordinal));
        }
        public static int GetHashCode(string obj)
        {
            return (Normalize(obj).GetHashCode());
        }
        public static int Compare(string left, string right)
        {
            return String.CompareOrdinal(Normalize(left), Normalize(right));
        }
        /// <summary>
        /// The explicit interface members only forward to the static methods, so collections using
        /// this comparer get the same normalized behaviour.
        /// </summary>
        bool IEqualityComparer<string>.Equals(string x, string y)
        {
            return (Equals(x, y));
        }
        int IEqualityComparer<string>.GetHashCode(string obj)
        {
            return (GetHashCode(obj));
        }
        int IComparer<string>.Compare(string x, string y)
        {
            return (Compare(x, y));
        }
    }
}
