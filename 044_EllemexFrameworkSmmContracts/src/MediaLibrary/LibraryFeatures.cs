using System;

namespace Ellemex.Framework.SmmContracts.MediaLibrary
{
    /// <summary>
    /// Specifies the features of a library instance
    /// </summary>
    [Flags]
    public enum LibraryFeatures
    {
        /// <summary>
        /// No feature flag set; features combine bitwise, so test each with a mask rather than by
        /// equality.
        /// </summary>
        None = 0x00000000,
        /// <summary>
        /// The library features favorites marks.
        /// </summary>
        Favorites = 0x00000001,
        /// <summary>
        /// The library has additional flags for the file system scanner.
        /// </summary>
        FileScannerSettings = 0x00000002,
        /// <summary>
        /// The library features configuration of the indexed folders.
        /// </summary>
        IndexedFolderConfiguration = 0x00000004,
        /// <summary>
        /// The library has been configured to offline browse the library 'as if' (resource specifications are used), if commercial content is not installed.
        /// </summary>
        OfflineBrowsing = 0x00000008,
        /// <summary>
        /// The library provides items, that contain characters in {}, instead of backslashes, in their URLs.
        /// </summary>
        NameEscaped = 0x00000010,
    }
}
