/*
 * Checks a list of media items against a target community, and tells whether one item is ready for
 * upload.
 */
using MITETOR.WebCommunity.Core.Interfaces;
using System.Collections.Generic;

namespace MITETOR.WebCommunity.Export.Model.Interfaces
{
    public interface IMediaItemValidator
    {
        void ValidateMediaItems(IList<IMediaItem> items, ICommunity community);
        bool IsReadyForUpload(IMediaItem mediaItem);
    }
}
