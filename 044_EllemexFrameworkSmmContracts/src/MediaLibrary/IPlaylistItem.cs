namespace Ellemex.Framework.SmmContracts.MediaLibrary
{
    /// <summary>
    /// A playlist item represents an entry of a media item in a playlist.
    /// </summary>
    public interface IPlaylistItem : IMediaItem, IMediaItemBase
    {
        /// <summary>
        /// The item's position in the playlist.
        /// </summary>
        int Position { get; set; }
    }
}
