using System;
using System.Runtime.InteropServices;

namespace Ellemex.Framework.SmmContracts
{
    /// <summary>
    /// Records which keys extraction has already tried, so that they are not tried again until the
    /// file changes.
    /// </summary>
    [Guid("C8D7B931-854E-4807-99CD-FF81C1C0E02B")]
    [ComVisible(true)]
    public interface IMediaObjectExtractionInfo
    {
        #region member methods

        // PropertyKey = hint for wide knowledge and point to neroproperty the handler confirms as extracted
        bool GetHasPropertyBeenTriedToExtract(IPropertyKey key);

        /// Every entry tagged with ellemex property means that it has been tried to extract and may not be extracted again unless the file changes.
        /// When the data has just changed you need to fully clear the metadata before storing.
        void SetHasPropertyBeenTriedToExtract(IPropertyKey key);

        /// Adds the content of another hasBeenTried structure. Used in the Medialacher to add new content to existing
        /// metadata package when new content could be found.
        void AddHasPropertyBeenTriedToExtract(IMediaObjectExtractionInfo other);

        /// Clears all properties (or rather their keys) that have been extracted in or stored in this extractionInfo
        /// object.
        void ClearHasPropertyBeenTriedToExtract();

        /// <summary>
        /// Reports where the value of a key came from.
        /// </summary>
        PropertySource GetPropertySourceType(IPropertyKey key);
        /// <summary>
        /// Set alongside the tried flag when a handler stores a value.
        /// </summary>
        void SetPropertySourceType(IPropertyKey key, PropertySource sourceType);

        #endregion member methods

        #region properties

        /// if the file could not be accessed by the handler it is poisoned
        bool IsPoisoned { get; set; }

        // If the service has to shut down because of a license overflow, this property shows
        // whether extraction has terminated because of hitting a license overflow. So the info
        // clearly indicates that the data gotten by handlers for this meta data package
        // could not been extracted completely and will be completed when the product license has
        // been changed. This does not say that the info does not contain valid data.
        /// <summary>
        // Indicates if extraction from the file received by this meta data package has been limited by the license.
        // The limitation could have meant the limitation of the file access only. Properties concerned then have not
        // been evaluated as extracted.
        // On narrowing, the result only contains media meta data if they are fetched in this session.
        /// </summary>
        bool IsLimitedByLicense { get; set; }

        // Two processes share this metadata package. I.e. one store it while the other is extracting the data. This way ExPflegegenerics
        // are set to "won't extract this time".
        bool IsStoring { get; set; }

        // Modification time of the file store is chaned.. again. This is updated with every store call to the gmds according to the file's modification time.
        // If this timestamp mismatches the original one, the mediaObjectId, mediaPath and ellemexID changes as well.
        DateTime FileModificationTime { get; set; }

        // dito
        long Size { get; set; }

        #endregion properties
    }
}
