using System;

namespace Ellemex.Framework.SmmContracts.MediaLibrary
{
    /// <summary>
    /// Specifies the option that shall be applied when a source has been updated. 
    /// </summary>
    [Flags]
    public enum SourceUpdatedOptions
    {
        /// <summary>
        /// No option. 
        /// </summary>
        None = 0x0000,
        /// <summary>
        /// Indicates that the thumbnail has changed and has already been created.
        /// </summary>
        ThumbnailAlreadyGenerated = 0x0001,
        /// <summary>
        /// Indicates that MediaLibrary should handle the thumbnail generation and start this process.
        /// </summary>
        ThumbnailExtractionInProcess = 0x0002,
        /// <summary>
        /// Indicates that the content will be changed, so any application that might read do read the file, should be informed to re-read the file.
        /// </summary>
        MediaContentChanged = 0x0004
    }
}
