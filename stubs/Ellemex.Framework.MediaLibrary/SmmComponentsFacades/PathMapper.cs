// Stand-in for the suite's media library, absent from the first commit: the library's access to the
// shared object-id path mapper (040, found as SmmComponents finds it). Without one, no path has an
// object id.
using System.Collections.Generic;
using System.Linq;
using Ellemex.Framework.SmmContracts;

namespace Ellemex.MediaLibrary.SmmComponents
{
    public static class PathMapper
    {
        public static IEnumerable<MediaObjectId> GetObjectIds(IEnumerable<IMediaPath> mediaPaths)
        {
            var service = Ellemex.Framework.MediaLibrary.MediaLibrary.ObjectIdPathMapper;
            return service != null ? service.GetObjectIds(mediaPaths) : Enumerable.Empty<MediaObjectId>();
        }
    }
}
