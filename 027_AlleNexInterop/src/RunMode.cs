/*
 * Run modes are numbered implicitly: OFF is 0, MANUAL 1 and AUTO 2.
 */
namespace AlleNex.Interop
{
    public enum RunMode
    {
        RUNMODE_OFF,
        RUNMODE_MANUAL,
        RUNMODE_AUTO
    };
}
