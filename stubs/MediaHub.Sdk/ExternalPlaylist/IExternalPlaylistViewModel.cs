// Stand-in for the suite's host SDK (MediaHub.Sdk), which the first commit lacks.
// IExternalPlaylistViewModel: a playlist of an outside player (iTunes, Windows Media Player);
// IsAutoPlaylist tells a smart/auto playlist (made by rules) from one the user fills.

using Elnolin.Sdk.ViewModels;

namespace Elnolin.Sdk.ExternalPlaylist
{
    public interface IExternalPlaylistViewModel : IPlaylistViewModel
    {
        bool IsAutoPlaylist { get; }
    }
}
