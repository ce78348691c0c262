using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace Ellemex.Framework.Toolkit
{
    public static class StringExtensions
    {
        /// <summary>
        /// Matches a named placeholder such as [SIZE_IN_MB]. Tags with a slash, a space or an
        /// argument (bbcode such as [/B] or [HREF href=x]) do not match and stay as they are.
        /// </summary>
        public static readonly Regex NamedTag = new Regex(@"\[([A-Za-z0-9_]+)\]", RegexOptions.CultureInvariant);

        /// <summary>
        /// Replaces each [NAME] in the format by the value given after that name, in one pass, so
        /// a value is never formatted again. Names are case-sensitive; a tag whose name is not
        /// given is kept unchanged. Example: "[SIZE_IN_MB] MB".NamedFormat("SIZE_IN_MB", "12")
        /// gives "12 MB".
        /// </summary>
        /// <param name="namesAndValues">Name, value, name, value, ...</param>
        public static string NamedFormat(this string format, params string[] namesAndValues)
        {
            if (format == null)
            {
                throw new ArgumentNullException("format");
            }
            if (namesAndValues == null || namesAndValues.Length % 2 != 0)
            {
                throw new ArgumentException("names and values must come in pairs", "namesAndValues");
            }

            var values = new Dictionary<string, string>();
            for (int i = 0; i < namesAndValues.Length; i += 2)
            {
                values[namesAndValues[i]] = namesAndValues[i + 1];
            }

            return NamedTag.Replace(format, m =>
            {
                string value;
                return values.TryGetValue(m.Groups[1].Value, out value) ? value ?? "" : m.Value;
            });
        }
    }
}
