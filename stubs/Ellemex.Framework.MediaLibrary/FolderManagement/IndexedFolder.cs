// Stand-in for the suite's media library, absent from the first commit: a folder the user has the
// library index, on its drive (stored with the drive's key).
namespace Ellemex.Framework.MediaLibrary.FolderManagement
{
    public class IndexedFolder
    {
        public Drive Drive { get; set; }

        public string FolderPath { get; set; }

        internal long FKDrive { get; set; }
    }
}
