namespace Ellemex.Framework.SmmContracts.MediaLibrary
{
    /// <summary>
    /// Represents a read-only view of an indexed folder's statistics.
    /// </summary>
    public interface IReadOnlyFolderStatistics
    {
        /// <summary>
        /// Number of media items.
        /// </summary>
        long MediaCount { get; }

        /// <summary>
        /// Number of pictures.
        /// </summary>
        long PictureCount { get; }

        /// <summary>
        /// Number of music items.
        /// </summary>
        long MusicCount { get; }

        /// <summary>
        /// Number of videos.
        /// </summary>
        long VideoCount { get; }

        /// <summary>
        /// Gets a value indicating whether at least one media item is used by at least one playlist.
        /// </summary>
        bool IsUsedByPlaylist { get; }

        /// <summary>
        /// Gets a value indicating whether at least one media item is used by at least one slide show.
        /// </summary>
        bool IsUsedBySlideshow { get; }

        /// <summary>
        /// Gets a value indicating whether at least one media item was edited.
        /// </summary>
        bool HasEditedPictures { get; }
    }
}
