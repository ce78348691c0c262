/*
 * Progress kinds reported as uint: none is 0, cylon 1 and stepper 2.
 */
namespace AlleNex.Interop
{
    public enum ProgressType
    {
        PROGRESSTYPE_NONE       = 0,

        PROGRESSTYPE_CYLON      = 1,

        PROGRESSTYPE_STEPPER    = 2
    }
}
