// Stand-in for the suite's media library, absent from the first commit: the adapter of the local
// library as a program opens it itself (MediaLibraries.SetLocalLibrary); UpgradeContent is the
// first content that the library's record of finished upgrades (UpgradeInfoHelp) does not hold yet,
// null once every content is upgraded.
using System;
using System.IO;
using System.Linq;

namespace Ellemex.Framework.MediaLibrary
{
    public class MediaLibraryAdapter : LibraryAdapter
    {
        private static readonly Lazy<MediaLibraryAdapter> instance = new Lazy<MediaLibraryAdapter>(() =>
            new MediaLibraryAdapter(Path.Combine(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Ellemex"), "MediaLibrary")));

        private MediaLibraryAdapter(string storageFolder)
            : base(storageFolder)
        {
        }

        public static MediaLibraryAdapter Instance
        {
            get { return instance.Value; }
        }

        public UpgradeContent? UpgradeContent
        {
            get { return new UpgradeInfoHelp().GetUpgradeContent(this).Cast<UpgradeContent?>().FirstOrDefault(); }
        }
    }
}
