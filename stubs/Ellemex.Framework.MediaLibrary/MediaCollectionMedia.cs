// Stand-in for the suite's media library, absent from the first commit: a row that makes a library
// file (FKMedia) a member of a media collection; such files are not scanned for faces.
namespace Ellemex.Framework.MediaLibrary
{
    public class MediaCollectionMedia
    {
        public long FKMedia { get; set; }
    }
}
