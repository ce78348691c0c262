using System;

namespace Ellemex.Framework.SmmContracts.MediaLibrary
{
    /// <summary>
    /// Represents a media item that is managed in the library. 
    /// </summary>
    public interface IMediaItem : IMediaItemBase
    {
        /// <summary>
        /// Gets the object id of the media item, which is used to identify 
        /// the media item inside the library. 
        /// </summary>
        MediaObjectId ObjectId { get; }
        /// <summary>
        /// Gets the display name of the media item. 
        /// </summary>
        /// <remarks>
        /// The format is subject to change. Do not rely on a specific format
        /// and don't parse this string. 
        /// </remarks>
        string DisplayName { get; }
        /// <summary>
        /// Gets the name of the artist of the media item. 
        /// </summary>
        string Artist { get; }
        /// <summary>
        /// Gets the name of the album artist of the media item. 
        /// </summary>
        string AlbumArtist { get; }
        /// <summary>
        /// Gets the title of the media item.
        /// </summary>
        string Title { get; }
        /// <summary>
        /// Gets the album of the media item. 
        /// </summary>
        string Album { get; }
        /// <summary>
        /// Gets the genre of the media item. 
        /// </summary>
        string Genre { get; }
        /// <summary>
        /// Gets the duration, if the media item supports durations.
        /// </summary>
        TimeSpan Duration { get; }
        /// <summary>
        /// Gets the track number of the media item
        /// </summary>
        int TrackNumber { get; }
        /// <summary>
        /// Gets the year of the creation of the media item.
        /// </summary>
        int ProductionYear { get; }
        /// <summary>
        /// Gets the image width of the media item. 
        /// </summary>
        int Width { get; }
        /// <summary>
        /// Gets the image height of the media item. 
        /// </summary>
        int Height { get; }
        /// <summary>
        /// Gets the creation time of the underlying file.  
        /// </summary>
        DateTime FileCreationTime { get; }
        /// <summary>
        /// Gets the modification time of the underlying file.  
        /// </summary>
        DateTime FileModificationTime { get; }
        /// <summary>
        /// Gets the creation time of the library item.
        /// </summary>
        DateTime ItemCreationTime { get; }
        /// <summary>
        /// Gets the import time of the library item.
        /// </summary>
        DateTime ItemImportTime { get; }
        /// <summary>
        /// Gets the file size of the library item.
        /// </summary>
        long FileSize { get; }
        /// <summary>
        /// Gets the mime type of the media item. 
        /// </summary>
        string MimeType { get; }
        /// <summary>
        /// Gets the name of the event the media item is maped to.
        /// </summary>
        string EventName { get; }
        /// <summary>
        /// Gets a value indicating if the media item is marked with the standard "favorites"-mark
        /// </summary>
        bool IsMarked { get; }
        /// <summary>
        /// Gets a value indicating if the media item is marked as deleted 
        /// </summary>
        bool IsDeleted { get; }
        /// <summary>
        /// Gets a value indicating if the media item is part of the library. 
        /// </summary>
        bool IsInLibrary { get; }
        /// <summary>
        /// Gets the aspect ratio of the video or picture media item. 
        /// </summary>
        float AspectRatio { get; }
        /// <summary>
        /// Gets the disk number of the music media item. 
        /// </summary>
        int DiskNumber { get; }
        /// <summary>
        /// Gets the rating of the music media item. 
        /// </summary>
        int Rating { get; }
        /// <summary>
        /// Gets a value indicating that the media item is hidden in the library.
        /// </summary>
        bool IsHidden { get; }
        /// <summary>
        /// Gets the error state of the item.
        /// </summary>
        /// <remarks>
        /// If an error state is set the item will not be returned by queries as 
        /// the file can no longer be accessed by the application. 
        /// </remarks>
        ErrorState ErrorState { get; }
        /// <summary>
        /// Gets a value indicating that a local copy of the file for this item is removed.
        /// </summary>
        /// <remarks>
        /// This state is detected on runtime, not queryable. Will eventually replace the ErrorState 'FileNotFound'.
        /// </remarks>
        bool IsFileOffline { get; }
        /// <summary>
        /// Gets the filename of the mediaitem
        /// </summary>
        string FileName { get; }
        /// <summary>
        /// Gets the extension of the mediaitem
        /// </summary>
        string Extension { get; }

        /// <summary>
        /// Sets the IsMarked value of the media item
        /// </summary>
        void SetIsMarked(bool value);
        /// <summary>
        /// Sets the IsHidden value of the media item
        /// </summary>
        void SetIsHidden(bool value);
        /// <summary>
        /// Sets the ErrorState value of the media item
        /// </summary>
        void SetErrorState(ErrorState value);

        /// <summary>
        ///  This method must be called *before* the media item is being refreshed.
        /// </summary>
        /// <remarks>
        /// Will be used by the media library to exchange items if necessary. 
        /// </remarks>
        void SourceUpdating();
        /// <summary>
        /// This method must be called *after* the media item has been refreshed.
        /// </summary>
        /// <remarks>
        /// Will update the thumbnail and metadata, will emit change events, etc. 
        /// </remarks>
        void SourceUpdated(SourceUpdatedOptions options);

        /// <summary>
        /// Gets the post-processing rotation in increments of 90 degrees for images.
        /// </summary>
        /// <remarks>
        /// Will be ignored for other media kinds. Relative to EXIF orientation.
        /// </remarks>
        int PostProcessingRotation { get; }
        /// <summary>
        /// Sets the PostProcessingRotation value of the media item
        /// </summary>
        /// <param name="value">Rotation in increments of 90 degrees.</param>
        void SetPostProcessingRotation(int value);
    }
}
