/*
 * Extends the core media-item factory with conversions in both directions between the interop
 * IFileMediaItem and the core IMediaItem.
 */
using MITETOR.WebCommunity.Core.Interfaces;
using MITETOR.WebCommunity.Export.Interop.Interfaces;

namespace MITETOR.WebCommunity.Export.Model.Interfaces
{
    public interface IExportMediaItemFactory : IMediaItemFactory
    {
        IMediaItem CreateMediaItem(IFileMediaItem fileMediaItem);
        IFileMediaItem ConvertToFileMediaItem(IMediaItem mediaItem);
    }
}
