/*
 * Pulls the Content-Type value out of a raw HTTP header block so cache entries can be filtered by
 * media type.
 */
using System.Text.RegularExpressions;

namespace ieCache {
    static class BrowserCacheHelper {
        public static string GetHeaderContentType(string header) {
            if (!string.IsNullOrEmpty(header)) {
                // The header must follow a newline, carriage return or NUL, so a header block
                // starting with Content-Type does not match; no match returns an empty string.
                var match = Regex.Match(header, @"[\n\r\0]+Content-Type:\s*([^\n\r\0]+)", RegexOptions.IgnoreCase);
                if (match.Success) {
                    return match.Groups[1].Value;
                }
            }
            return string.Empty;
        }
    }
}
