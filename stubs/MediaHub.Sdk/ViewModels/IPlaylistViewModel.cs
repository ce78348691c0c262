// Stand-in for the suite's host SDK (MediaHub.Sdk), which the first commit lacks.
// IPlaylistViewModel: a playlist as the sidebar and the sync plug-in see it.

namespace Elnolin.Sdk.ViewModels
{
    public interface IPlaylistViewModel
    {
        string PlaylistName { get; }

        PlaylistKind PlaylistKind { get; }
    }
}
