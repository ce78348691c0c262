/*
 * Single-bit update flags from 1 to 64, combined by OR; MANDATORY with URGENT gives 6.
 */
namespace AlleNex.Interop
{
    public enum UpdateFlags
    {
        UPDATEFLAG_HIDDEN	= 0x00000001,
        UPDATEFLAG_MANDATORY = 0x00000002,
        UPDATEFLAG_URGENT	= 0x00000004,
        UPDATEFLAG_HASX64	= 0x00000008,
        UPDATEFLAG_ADVERTISE = 0x00000010,
        UPDATEFLAG_HASSERIAL = 0x00000020,
        UPDATEFLAG_SYSTEM   = 0x00000040
    }
}
