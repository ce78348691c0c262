/*
 * Administrator policy flags, each a distinct power of two with NONE as zero, so values combine by
 * bitwise OR and are tested by mask.
 */
namespace AlleNex.Interop
{
    public enum AdminPolicies
    {
        ADMINPOLICY_NONE = 0,
        ADMINPOLICY_CHECKINTERVAL = 1,
        ADMINPOLICY_CHECKUPDATES = 2,
        ADMINPOLICY_NODOWNLOAD = 4,
        ADMINPOLICY_NOINSTALL = 8,
        ADMINPOLICY_NOUI = 16,
        ADMINPOLICY_NONOTIFY = 32,
        ADMINPOLICY_REPOSITORY = 64,
        ADMINPOLICY_NOLOCALCACHE = 128
    }
}
