/*
 * Choices when the target size is exceeded: remove content, change the target size, or cancel.
 */
namespace Ellemex.Recode.Dialogs
{
    public enum TargetSizeExceededSelection
    {
        RemoveContent = 0,
        ChangeTargetSize = 1,
        Cancel = 2,
    }
}
