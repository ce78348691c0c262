using System;

namespace Ellemex.Framework.Toolkit
{
    /// <summary>
    /// Utility class; it defines how the data should be converted.
    /// Please keep it as simple as possible, so we remain compatible with the CommonLoacationsTool.
    /// </summary>
    internal static class CommonLocationsNameNormalizer
    {
        /// <summary>
        /// Maps every character outside ASCII letters, digits and underscore to '_', and a leading
        /// digit too, so "2nd-gen" becomes "_nd_gen". Throws on a null source; an empty source
        /// returns empty.
        /// </summary>
        public static string Normalize(string source)
        {
            char[] c = source.ToCharArray();
            for(int i = 0; i < c.Length; i++)
            {
                char item = c[i];
                if (!(
                    (item >= 'a' && item <= 'z') || 
                    (item >= 'A' && item <= 'Z') ||
                    (item == '_') ||
                    (item >= '0' && item <= '9')
                    ))
                {
                    c[i] = '_';
                }
            }
            // Checked after the loop because a leading digit survives it; nested type and property
            // names cannot start with a digit.
            if (c.Length > 0 && c[0] >= '0' && c[0] <= '9') c[0] = '_';
            return new String(c);
        }
    }
}
