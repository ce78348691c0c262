using MITETOR.WebCommunity.Core.Interfaces;
using System.Collections.Generic;
using System.Linq;
using MITETOR.WebCommunity.Core.Model.Data;
using MITETOR.WebCommunity.Export.Model.Interfaces;
namespace MITETOR.WebCommunity.Export.Model
{
	public class MediaItemValidator : IMediaItemValidator
	{
		/// <summary>
		/// Every item starts as OK; each check then only downgrades items that are still OK, so the
		/// first failing check (type, then size, then duration) decides the result.
		/// </summary>
		public void ValidateMediaItems(IList<IMediaItem> items, ICommunity community)
		{
			// the easiest => no items check
			if (items.Count == 0)
				return;

			// for now every item would upload ok
			items.ToList().ForEach(item => item.Result = ResultType.NotStarted);

			ValidateMimeType( items, community );
			ValidateSize( items, community );
			ValidateDuration( items, community );
		}

		public bool IsReadyForUpload(IMediaItem mediaItem)
		{
			return ( mediaItem.NeedsTranscoding == false );
		}

		private void ValidateMimeType(IList<IMediaItem> items, ICommunity community)
		{
			IList<string> acceptedMimeTypes = community.AcceptedMediaTypes;
			if( acceptedMimeTypes == null )
				return;

			// A null or empty accepted list means any type is accepted.
			if( acceptedMimeTypes.Count == 0 )
				return;

			// Items without a MIME type are never rejected here, nor are items needing transcoding
			// when the site takes some video type.
			List<IMediaItem> nonAcceptableItems = items.Where(item => ( null != item ) && (!string.IsNullOrEmpty(item.MimeType)) && (TreatNeedsTranscodingAsVideo(item, community) == false) && (acceptedMimeTypes.Contains(item.MimeType) == false) && (item.Result == ResultType.NotStarted) ).ToList();
			nonAcceptableItems.ForEach( item => item.Result = ResultType.UnsupportedType );
		}

		private bool TreatNeedsTranscodingAsVideo( IMediaItem item, ICommunity community )
		{
			// need to detect any community which supports any type of video => when item needs transcoding we can't say anything about the mime type and detecting it here would also need a call to ffmpeg
			// so we just say if a community supports any type of video and the found item is video item which needs transcoding we treat it as video
			string videoMimeType = community.AcceptedMediaTypes.ToList().Find(element => element.ToLower().Contains("video"));
			if( string.IsNullOrEmpty(videoMimeType) )
				return false;
			
			return item.NeedsTranscoding;
		}

		private void ValidateSize(IList<IMediaItem> items, ICommunity community)
		{
			// A limit of zero means no size limit; the same rule applies to duration.
			if( community.MaxAllowedSize == 0 )
				return;

			List<IMediaItem> tooLargeItems = items.Where(item => ( null != item ) && ( item.Result == ResultType.NotStarted ) && ( item.Size > community.MaxAllowedSize ) ).ToList();
			tooLargeItems.ForEach( item => item.Result = ResultType.SizeExceeded );
		}
		
		private void ValidateDuration(IList<IMediaItem> items, ICommunity community)
		{
			if( community.MaxAllowedDuration == 0 )
				return;

			List<IMediaItem> tooLongItems = items.Where(item => ( null != item ) && ( item.Result == ResultType.NotStarted ) && ( item.Duration > community.MaxAllowedDuration ) ).ToList();
			tooLongItems.ForEach( item => item.Result = ResultType.DurationExceeded );
		}
	}
}
