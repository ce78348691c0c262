/*
 * Holds a single string key for the external playlist entry.
 */
namespace MiniHub.ViewModels
{
    public static class MiniHubViewModel
    {
        public const string ExternalPlaylist = "MiniHubViewModel.ExternalPlaylist";
    }
}
