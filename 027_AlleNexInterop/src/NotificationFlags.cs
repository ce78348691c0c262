/*
 * Notification bits: severities 1, 2 and 4, priorities 16, 32 and 64, and options 256 and 512.
 * ORing ERROR with PRIOHI gives 68, and NONE and PRIODEF share 0.
 */
namespace AlleNex.Interop
{
    public enum NotificationFlags
    {
        NOTIFYFLAG_NONE         = 0,
        NOTIFYFLAG_INFO         = 1,
        NOTIFYFLAG_WARNING      = 2,
        NOTIFYFLAG_ERROR        = 4,

        // Priorities
        NOTIFYFLAG_PRIODEF      = 0,
        NOTIFYFLAG_PRIOLOW      = 16,
        NOTIFYFLAG_PRIOMED      = 32,
        NOTIFYFLAG_PRIOHI       = 64,

        NOTIFYFLAG_NOSTART      = 256,
        NOTIFYFLAG_NOBUBBLE     = 512
    }
}
