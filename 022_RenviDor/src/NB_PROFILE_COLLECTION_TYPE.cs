/*
 * Profile collection selectors with explicit values: filter kinds 1 to 7 after FILTER_NONE at 0,
 * then FTP, proxy, email and email-event profiles at 8 to 11.
 */
namespace RenviDor
{
    public enum NB_PROFILE_COLLECTION_TYPE
    {
        NB_PROFILE_COLLECTION_FILTER_NONE = 0,
        NB_PROFILE_COLLECTION_FILTER_FILE = 1,
        NB_PROFILE_COLLECTION_FILTER_DATE = 2,
        NB_PROFILE_COLLECTION_FILTER_SIZE = 3,
        NB_PROFILE_COLLECTION_FILTER_ATTRIBUTE = 4,
        NB_PROFILE_COLLECTION_FILTER_WILDCARD = 5,
        NB_PROFILE_COLLECTION_FILTER_PATH = 6,
        NB_PROFILE_COLLECTION_FILTER_COMPRESSION = 7,
        NB_PROFILE_COLLECTION_FTP_PROFILE = 8,
        NB_PROFILE_COLLECTION_PROXY_PROFILE = 9,
        NB_PROFILE_COLLECTION_EMAIL_PROFILE = 10,
        NB_PROFILE_COLLECTION_EMAIL_EVENT_PROFILE = 11
    }
}
