/*
 * Time windows for recent smart albums, from Today (0) to the last four weeks; each attribute
 * gives the resource key of its label.
 */
using Elnolin.Sdk.Helper;

namespace MiniHub.ViewModels
{
    public enum RecentlySmartAlbumGroupingMode
    {
        [LocalizableDescription("IDS_GROUPNAME_TODAY")]
        Today = 0, 
        
        [LocalizableDescription("IDS_GROUPNAME_YESTERDAY")]
        Yesterday,

        [LocalizableDescription("IDS_LAST_WEEK")]
        LastWeek,
        
        [LocalizableDescription("IDS_LAST_TWO_WEEKS")]
        Last2Weeks,
        
        [LocalizableDescription("IDS_LAST_FOUR_WEEKS")]
        Last4Weeks,
    }
}
