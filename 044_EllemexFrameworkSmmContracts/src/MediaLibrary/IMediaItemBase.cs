using System;

namespace Ellemex.Framework.SmmContracts.MediaLibrary
{
    /// <summary>
    /// The minimal definition of a media item.  
    /// </summary>
    public interface IMediaItemBase
    {
        /// <summary>
        /// Gets URI of the media item. 
        /// </summary>
        Uri Uri { get; }
        /// <summary>
        /// Gets the media kind of the media item. 
        /// </summary>
        MediaKind MediaKind { get; }
    }
}
