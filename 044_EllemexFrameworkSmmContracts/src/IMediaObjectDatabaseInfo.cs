using System;
using System.Runtime.InteropServices;

namespace Ellemex.Framework.SmmContracts
{
    /// <summary>
    /// Database-side state of a metadata package.
    /// </summary>
    [Guid("707C535A-B8B2-489F-BCD8-73A950DA45AB")]
    [ComVisible(true)]
    public interface IMediaObjectDatabaseInfo
    {
        /// <summary>
        /// A package can be marked deleted yet still be returned.
        /// </summary>
        bool IsDeleted { get; }
        /// <summary>
        /// The change index at which this package was last written.
        /// </summary>
        long LastChangeIndex { get; }

        // If the service has to shut down because of a license overflow, this property shows
        // whether the package is limited only by the license in order to update the column
        // LicenseLimitedStatus. This flag tells that the limitation is only imposed by a
        // license as opposed to a limitation by extraction error. The flag itself is set when
        // extracting, but it's value is evaluated as soon as the service terminates because
        // of a license overflow. This may be a time lag on busy systems, probably not.
        // The field is reenabled if the product license is changed.
        /// <summary>
        // Indicates if extraction from the file received by this meta data package has been limited
        // only by the license. This flags reventss the situation of overflowing license which has been fixed.
        // "last" is replaced by true, if product license is changed as set is to false if a limitation occurs.
        // Properties keys affected by the source file are not evaluated as extracted then.
        // On narrowing, the result only contains media meta data if they are fetched in this session.
        /// </summary>
        bool IsLimitedByLicense { get; set; }
    }
}
