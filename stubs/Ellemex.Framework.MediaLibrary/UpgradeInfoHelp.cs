// Stand-in for the suite's media library, absent from the first commit: the record of finished library
// upgrades: a finished content is noted in the configuration table
// ("LibraryUpgrade.<content>Upgraded.Bool" = "true"). A program's own start-up upgrade asks an
// instance which contents are not upgraded yet (GetUpgradeContent, IsLibraryUpgraded), brings a
// content up to date behind a flag of its own (LibraryUpgrade) and stores the library once the
// upgrade is over (OnLibraryUpgraded).
using System;
using System.Collections.Generic;
using System.Linq;

namespace Ellemex.Framework.MediaLibrary
{
    public class UpgradeInfoHelp
    {
        public IEnumerable<UpgradeContent> GetUpgradeContent(LibraryAdapter libraryAdapter)
        {
            var done = libraryAdapter.Invoke(mediaLibrary => mediaLibrary.Entities.Configuration
                .Where(item => item.Value == "true").Select(item => item.Key).ToList());
            return Enum.GetValues(typeof(UpgradeContent)).Cast<UpgradeContent>()
                .Where(content => !done.Contains("LibraryUpgrade." + content + "Upgraded.Bool")).ToList();
        }

        public bool IsLibraryUpgraded(LibraryAdapter libraryAdapter)
        {
            return !GetUpgradeContent(libraryAdapter).Any();
        }

        /// <summary>
        /// Brings the content up to date unless the flag (a configuration key) tells it is, then
        /// sets the flag.
        /// </summary>
        public void LibraryUpgrade(LibraryAdapter libraryAdapter, UpgradeContent content, string flagKey)
        {
            bool flagged = libraryAdapter.Invoke(mediaLibrary => mediaLibrary.Entities.Configuration.Any(item => item.Key == flagKey && item.Value == "true"));
            if (flagged)
                return;
            OnContentUpgraded(libraryAdapter, content);
            libraryAdapter.Invoke(mediaLibrary =>
            {
                mediaLibrary.Entities.SetConfiguration(flagKey, "true");
                mediaLibrary.Save();
            });
        }

        public void OnLibraryUpgraded(LibraryAdapter libraryAdapter)
        {
            libraryAdapter.Invoke(mediaLibrary => mediaLibrary.Save());
        }

        public static void OnContentUpgraded(LibraryAdapter libraryAdapter, UpgradeContent content)
        {
            string key = "LibraryUpgrade." + content + "Upgraded.Bool";
            libraryAdapter.Invoke(mediaLibrary =>
            {
                mediaLibrary.Entities.SetConfiguration(key, "true");
                mediaLibrary.Save();
            });
        }
    }
}
