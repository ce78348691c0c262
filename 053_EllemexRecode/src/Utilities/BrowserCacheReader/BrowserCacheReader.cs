using System;
using System.Collections.Generic;
using System.IO;

namespace Ellemex.Recode.Utilities.BrowserCacheReader
{
    /// <summary>
    /// Finds the files in the browsers' caches: the entries of the Firefox disk cache ("cache2") of
    /// every Firefox profile of the user (%LOCALAPPDATA%\Mozilla\Firefox\Profiles\*\cache2\entries).
    /// </summary>
    public class BrowserCacheReader
    {
        /// <summary>
        /// The cache entries whose content type the filter accepts, in no particular order. Entries
        /// that cannot be read are left out.
        /// </summary>
        public IEnumerable<IBrowserCacheFile> GetCacheEntries(Func<string, bool> contentTypeFilter)
        {
            var result = new List<IBrowserCacheFile>();
            foreach (var entriesFolder in FirefoxEntriesFolders())
            {
                string[] files;
                try
                {
                    files = Directory.GetFiles(entriesFolder);
                }
                catch (IOException)
                {
                    continue;
                }
                catch (UnauthorizedAccessException)
                {
                    continue;
                }
                foreach (var file in files)
                {
                    var entry = FirefoxCacheFile.Open(file);
                    if (entry != null && (contentTypeFilter == null || contentTypeFilter(entry.ContentType)))
                    {
                        result.Add(entry);
                    }
                }
            }
            return result;
        }

        private static IEnumerable<string> FirefoxEntriesFolders()
        {
            string profiles = Path.Combine(
                Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData),
                "Mozilla", "Firefox", "Profiles");
            if (!Directory.Exists(profiles))
            {
                yield break;
            }
            foreach (var profile in Directory.GetDirectories(profiles))
            {
                string entries = Path.Combine(profile, "cache2", "entries");
                if (Directory.Exists(entries))
                {
                    yield return entries;
                }
            }
        }
    }
}
