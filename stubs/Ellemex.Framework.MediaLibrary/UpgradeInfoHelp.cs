// Stand-in for the suite's media library, absent from the first commit: the record of finished library
// upgrades: a finished content is noted in the configuration table
// ("LibraryUpgrade.<content>Upgraded.Bool" = "true"). A program's own start-up upgrade asks an
// instance which contents are not upgraded yet (GetUpgradeContent, IsLibraryUpgraded), asks once for a
// content (if any) to be brought up to date again, behind a flag of its own (LibraryUpgrade), and
// stores the library once the upgrade is over (OnLibraryUpgraded).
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
        /// Unless the flag (a configuration key) tells that this upgrade was asked for already, or no
        /// content is given, marks the content as not upgraded, so that the start-up upgrade brings
        /// it up to date, then sets the flag.
        /// </summary>
        public void LibraryUpgrade(LibraryAdapter libraryAdapter, UpgradeContent? content, string flagKey)
        {
            bool flagged = libraryAdapter.Invoke(mediaLibrary => mediaLibrary.Entities.Configuration.Any(item => item.Key == flagKey && item.Value == "true"));
            if (flagged || content == null)
                return;
            libraryAdapter.Invoke(mediaLibrary =>
            {
                mediaLibrary.Entities.SetConfiguration("LibraryUpgrade." + content + "Upgraded.Bool", "false");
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
