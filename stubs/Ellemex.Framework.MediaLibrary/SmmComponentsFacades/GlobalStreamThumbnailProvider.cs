// Stand-in for the suite's media library, absent from the first commit: the library's access to the
// shared thumbnail store (039, found as SmmComponents finds it). Without one, no thumbnail is
// stored, so there is nothing to delete or rename.
using Ellemex.Framework.SmmContracts;

namespace Ellemex.MediaLibrary.SmmComponents
{
    public static class GlobalStreamThumbnailProvider
    {
        public static void Delete(IMediaObjectId sourceId)
        {
            var service = Ellemex.Framework.MediaLibrary.SmmComponents.GlobalStreamThumbnailProvider;
            if (service != null)
                service.Delete(sourceId);
        }

        public static void Rename(IMediaPath oldPath, IMediaPath newPath)
        {
            var service = Ellemex.Framework.MediaLibrary.SmmComponents.GlobalStreamThumbnailProvider;
            if (service != null)
                service.Rename(oldPath, newPath);
        }
    }
}
