// Stand-in for the suite's media library, absent from the first commit: the record of finished library
// upgrades: a finished content is noted in the configuration table
// ("LibraryUpgrade.<content>Upgraded.Bool" = "true").
using System.Linq;

namespace Ellemex.Framework.MediaLibrary
{
    public static class UpgradeInfoHelp
    {
        public static void OnContentUpgraded(LibraryAdapter libraryAdapter, UpgradeContent content)
        {
            string key = "LibraryUpgrade." + content + "Upgraded.Bool";
            libraryAdapter.Invoke(mediaLibrary =>
            {
                var entry = mediaLibrary.Entities.Configuration.FirstOrDefault(item => item.Key == key);
                if (entry == null)
                    mediaLibrary.Entities.AddToConfiguration(entry = new Configuration { Key = key });
                entry.Value = "true";
                mediaLibrary.Save();
            });
        }
    }
}
