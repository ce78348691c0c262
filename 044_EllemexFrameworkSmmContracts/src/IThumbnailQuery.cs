using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace Ellemex.Framework.SmmContracts
{
    /// <summary>
    /// Property names and the GUID are fixed for COM compatibility.
    /// </summary>
    [ComVisible(true)]
    [Guid("EBFA43E4-8AF4-45F6-9C85-BCB744BFFE28")]
    public interface IThumbnailQuery
    {
        // Properties        

        IMediaObjectId SourceId { get; set; }

        // Array of ThumbnailSize. Used by COM clients. 
        // We are retaining this somewhat awkward name for backward COM compatibility purposes
        IEnumerable ComSizes { get; set; }

        // Because of COM interop restrictions this is a readonly prop
        ThumbnailSize FirstSize { get; }

        /// <summary>
        /// Must be UTC to match the time stored with the thumbnail.
        /// </summary>
        DateTime FileModificationTimeUtc { get; set; }
        GmdsUpdate UpdateMode { get; set; }
        ThumbnailExtraction ExtractionMode { get; set; }
        /// <summary>
        /// Set by callers and updated to report how the thumbnail was produced.
        /// </summary>
        GtnpCourse Course { get; set; }

        /// <summary>
        /// Redeclared so COM clients can call ToString through this interface.
        /// </summary>
        string ToString();
    }
}
