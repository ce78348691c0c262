/*
 * Error kinds are numbered implicitly, from UNKNOWN at 0 to INTERNAL_DOWNLOAD_FAILURE at 3.
 */
namespace AlleNex.Interop
{
    public enum UpdateError
    {
        UPDATEERROR_UNKNOWN,
        UPDATEERROR_CHECKSUM,
        UPDATEERROR_CONNFAIL,
        UPDATEERROR_INTERNAL_DOWNLOAD_FAILURE
    }
}
