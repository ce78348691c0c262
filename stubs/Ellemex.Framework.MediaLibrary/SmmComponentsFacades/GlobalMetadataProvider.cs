// Stand-in for the suite's media library, absent from the first commit: the library's access to the
// shared metadata provider (037, found as SmmComponents finds it). Without one, no metadata is
// stored, so reads give none and there is nothing to delete or rename.
using System;
using System.Collections.Generic;
using Ellemex.Framework.SmmContracts;

namespace Ellemex.MediaLibrary.SmmComponents
{
    public static class GlobalMetadataProvider
    {
        private static IGlobalMetadataProvider Service
        {
            get { return Ellemex.Framework.MediaLibrary.MediaLibrary.GlobalMetadataProvider; }
        }

        public static IObjectMetadata GetMetadata(IMediaPath mediaPath, IEnumerable<IPropertyKey> keySet, DateTime lastChangeTime)
        {
            var service = Service;
            return service != null ? service.GetMetadata(mediaPath, keySet, lastChangeTime) : null;
        }

        public static void Delete(IMediaPath mediaPath)
        {
            var service = Service;
            if (service != null)
                service.Delete(mediaPath);
        }

        public static void DeleteRange(IEnumerable<IMediaPath> mediaPaths)
        {
            var service = Service;
            if (service != null)
                service.DeleteRange(mediaPaths);
        }

        public static void Rename(IMediaPath oldPath, IMediaPath newPath)
        {
            var service = Service;
            if (service != null)
                service.Rename(oldPath, newPath);
        }
    }
}
