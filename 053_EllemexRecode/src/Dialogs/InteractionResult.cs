/*
 * Results that a dialog interaction can report, with Browse as the zero value.
 */
namespace Ellemex.Recode.Dialogs
{
    public enum InteractionResult
    {
        Browse = 0,
        Pause = 1,
        Cancel = 2,
        OK = 3,
        cancel = 4,
    }
}
