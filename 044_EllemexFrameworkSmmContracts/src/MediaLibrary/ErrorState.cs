namespace Ellemex.Framework.SmmContracts.MediaLibrary
{
    /// <summary>
    /// Specifies the error state that a media item encountered when processed.
    /// </summary>
    public enum ErrorState
    {
        /// <summary>
        /// No error occurred when processing the item.
        /// </summary>
        NoError,
        /// <summary>
        /// The item is corrupt.
        /// </summary>
        FileCorrupt,
        /// <summary>
        /// The file of the item is locked by another process.
        /// </summary>
        FileLocked,
        /// <summary>
        /// The file of the item could not be found.
        /// </summary>
        FileNotFound,
        /// <summary>
        /// Permission to access the file of the item was denied
        /// </summary>
        AccessDenied,
    }
}
