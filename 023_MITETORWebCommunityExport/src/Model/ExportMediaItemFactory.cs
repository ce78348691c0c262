/*
 * Converts between the interop file media items and the core media items: CreateMediaItem builds a
 * core item from an interop one through the base factory, and ConvertToFileMediaItem copies a core
 * item back. Only file name, title, description, duration and transcoding flag go both ways; the
 * thumbnail goes only toward the core item.
 */
using MITETOR.WebCommunity.Export.Model.Interfaces;
using MITETOR.WebCommunity.Core.Interfaces;
using System.IO;
using MITETOR.WebCommunity.Core.Model;
using MITETOR.WebCommunity.Export.Interop.CoClasses;
using MITETOR.WebCommunity.Export.Interop.Interfaces;
using MITETOR.Utils.Client.IO;

namespace MITETOR.WebCommunity.Export.Model
{
	public class ExportMediaItemFactory : MediaItemFactory, IExportMediaItemFactory
	{
		public ExportMediaItemFactory( IMediaFileInfoProvider mediaFileInfo, IThumbnailProvider thumbnailProvider ) : base(mediaFileInfo, thumbnailProvider)
		{
		}

		/// <summary>
		/// A null input gives null rather than throwing.
		/// </summary>
		public IMediaItem CreateMediaItem( IFileMediaItem fileMediaItem )
		{
			if( fileMediaItem == null )
				return null;

			IMediaItem mediaItem = null;
			// Without a thumbnail, a null stream is passed to the base factory; otherwise the
			// interop thumbnail is wrapped in a ComStream first.
			if( fileMediaItem.Thumbnail == null )
			{
				mediaItem = base.CreateMediaItem( fileMediaItem.FileName, fileMediaItem.Title, fileMediaItem.Description, (Stream)null, fileMediaItem.Duration, fileMediaItem.NeedsTranscoding );
			}
			else
			{
				mediaItem = base.CreateMediaItem( fileMediaItem.FileName, fileMediaItem.Title, fileMediaItem.Description, new ComStream(fileMediaItem.Thumbnail), fileMediaItem.Duration, fileMediaItem.NeedsTranscoding );
			}
			return mediaItem;
		}

		/// <summary>
		/// The item's URI becomes the FileName, and no thumbnail is set on the result.
		/// </summary>
		public IFileMediaItem ConvertToFileMediaItem( IMediaItem mediaItem )
		{
			FileMediaItem fileMediaItem = new FileMediaItem() { FileName = mediaItem.URI, Duration = mediaItem.Duration, Title = mediaItem.Title, Description = mediaItem.Description, NeedsTranscoding = mediaItem.NeedsTranscoding};
			return fileMediaItem;
		}
	}
}
