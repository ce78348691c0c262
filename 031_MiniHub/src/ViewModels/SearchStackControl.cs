/*
 * States MusicSearchViewModel sets: HideSelection on search, GoBack on stop, None on deactivation.
 */
namespace MiniHub.ViewModels
{
    public enum SearchStackControl
    {
        None,
        HideSelection,
        GoBack
    }
}
