/*
 * Distinguishes an Abort button from a Cancel button, with Abort as the zero value.
 */
namespace Ellemex.Recode.Dialogs
{
    public enum ButtonKind
    {
        Abort = 0,
        Cancel = 1,
    }
}
