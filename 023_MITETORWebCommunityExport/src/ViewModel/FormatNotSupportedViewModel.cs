/*
 * Supplies a thumbnail, a title and a lower-case format name for a view that reports an
 * unsupported media format. The thumbnail and format are both worked out from the media type given
 * to the constructor.
 */
using System;
using MITETOR.WebCommunity.Export.ViewModel.Interfaces;
using MITETOR.Utils.Client.Abstract;
using MITETOR.WebCommunity.Core.Interfaces;
using System.Windows.Media.Imaging;
using MITETOR.WebCommunity.Core.Model.Data;

namespace MITETOR.WebCommunity.Export.ViewModel
{
	public class FormatNotSupportedViewModel : ViewModelBase, IFormatNotSupportedViewModel
	{
		#region Private Members
		
		MediaType	_mediaType;

	    #endregion

	    #region General Properties

	    private IThumbnailProvider ThumbnailProvider { get; set; }

        #endregion

        #region Constructor

        public FormatNotSupportedViewModel( IThumbnailProvider thumbnailProvider, string title, MediaType mediaType)
		{
			ThumbnailProvider = thumbnailProvider;
			Title = title;
			_mediaType = mediaType;
		}
		#endregion
		
        #region IFormatNotSupportedViewModel

		public BitmapFrame Thumbnail
		{
			// Each read asks the provider again for the default image of the media type; nothing
			// is cached.
			get { return ThumbnailProvider.DefaultThumbnailForMediaType( _mediaType ); }
		}
		
		public string Title { get; set;	}
		
		public string Format
		{
			// The enum member name is lowercased, so a member named Audio would show as "audio".
			get { return _mediaType.ToString().ToLower(); }
		}
		#endregion
	}
}
