namespace Ellemex.Framework.SmmContracts.MediaLibrary
{
    /// <summary>
    /// Specifies the media kind of an media item.
    /// </summary>
    public enum MediaKind
    {
        /// <summary>
        /// An unspecified media kind. 
        /// </summary>
        Unspecified,
        /// <summary>
        /// A picture or photography.
        /// </summary>
        Picture,
        /// <summary>
        /// A video or any other moving image, such as TV streams, lifecasts, screen recordings... .
        /// </summary>
        Video,
        /// <summary>
        /// A (pop) song or any other mp3-like music.
        /// </summary>
        Music,
        /// <summary>
        /// The collection of video files stored on a DVD.
        /// </summary>
        Videodisc,
        /// <summary>
        /// The collection of music files stored on a CD.
        /// </summary>
        MusicDisc,
        /// <summary>
        /// A document, such as .pdf, .doc, .nro...
        /// </summary>
        Document,
        /// <summary>
        /// Several kinds at once (e.g. the music marked collection).
        /// </summary>
        Mixed,
        /// <summary>
        /// A collection of pictures (e.g. a photo album) handled as one item.
        /// </summary>
        PhotoCollection
    }
}
