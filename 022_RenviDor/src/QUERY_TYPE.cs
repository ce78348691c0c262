/*
 * Lists query codes as ints, one per kind of request, covering media, drives, content processing,
 * formatting, converting, device sizes and drivers.
 */
namespace RenviDor
{
    public enum QUERY_TYPE : int
    {
        QUERY_GET_MEDIA_TYPE = 0,
        QUERY_GET_DRIVE_LIST = 1,
        QUERY_START_CONTENTS_PROCESS = 2,
        QUERY_STOP_CONTENTS_PROCESS = 3,
        QUERY_GET_EMAIL_EVENT_DESC = 4,
        QUERY_GET_EMAIL_EVENT_LIST = 5,
        QUERY_IS_DRIVE_LOADED = 6,
        /// <summary>
        /// Value 7 is skipped, so casting 7 to QUERY_TYPE gives a value that names no member and
        /// Enum.IsDefined returns false for it.
        /// </summary>
        QUERY_START_FORMATTING = 8,
        QUERY_STOP_FORMATTING = 9,
        QUERY_FORMAT_SIZE = 10,
        QUERY_FORMAT_KB_SIZE = 11,
        QUERY_FORMAT_NUMBER = 12,
        QUERY_GET_CURRENT_CULTURE = 13,
        QUERY_GET_DRIVE_TYPE = 14,
        QUERY_GET_ADVERTISING_URL = 15,
        QUERY_GET_BIU_TEAM_LIST = 16,
        QUERY_START_CONVERTING = 17,
        QUERY_STOP_CONVERTING = 18,
        QUERY_GET_DEVICE_TOTAL_SIZE = 19,
        QUERY_GET_DEVICE_FREE_SIZE = 20,
        QUERY_IS_DRIVERS_INSTALLED = 21,
        QUERY_IS_DRIVERS_USABLE = 22,
        QUERY_GET_NETWORK_DRIVE_LABEL = 23
    }
}
