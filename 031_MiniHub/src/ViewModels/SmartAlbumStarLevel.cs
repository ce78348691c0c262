/*
 * Rating match modes: Only is 0 and means exact; Higher means the rating or above.
 */
using Elnolin.Sdk.Helper;

namespace MiniHub.ViewModels
{
    public enum SmartAlbumStarLevel
    {
        [LocalizableDescription("IDS_ONLY")]
        Only,

        [LocalizableDescription("IDS_OR_HIGHER")]
        Higher
    }
}
