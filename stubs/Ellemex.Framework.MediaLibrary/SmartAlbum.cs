// Stand-in for the suite's media library, absent from the first commit: a smart album row: its
// key, name, kind (AlbumType, also as SmartAlbumType) and sort mode.
namespace Ellemex.Framework.MediaLibrary
{
    public class SmartAlbum
    {
        public long PKSmartAlbum { get; set; }

        public string Name { get; set; }

        public int AlbumType { get; set; }

        public int SortMode { get; set; }

        public SmartAlbumType SmartAlbumType
        {
            get { return (SmartAlbumType)AlbumType; }
        }
    }
}
