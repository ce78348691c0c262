/*
 * Choices on a mode change: SwitchToMainMovie, ReselectMenues, ContinueAsItIs or Cancel.
 */
namespace Ellemex.Recode.Dialogs
{
    public enum ModeChangeSelection
    {
        SwitchToMainMovie = 0,
        ReselectMenues = 1,
        ContinueAsItIs = 2,
        Cancel = 3,
    }
}
