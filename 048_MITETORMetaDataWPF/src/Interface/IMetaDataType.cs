/*
 * Declares the genre, album art and unmapped-property members shared by metadata objects. Album
 * art is available as a decoded BitmapFrame and as a raw Stream, with a Func that turns a Stream
 * into a BitmapFrame.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Media.Imaging;

namespace MITETOR.MetaDataWPF.Interface
{
	public interface IMetaDataType
	{
		string Genre
		{
			get;
			set;
		}

		string GenreId
		{
			get;
			set;
		}

		// Properties for track art are here

		BitmapFrame AlbumArt
		{
			get;
			set;
		}

		Stream AlbumArtStream
		{
			get;
			set;
		}

		Func<Stream, BitmapFrame> AlbumArtFactoryMethod
		{
			get;
			set;
		}

		string AlbumArtMimeType
		{
			get;
			set;
		}

		/// <summary>
		/// The count is typed as a string, so any numeric use needs parsing first.
		/// </summary>
		string AlbumArtCount
		{
			get;
			set;
		}

		IDictionary<string, object> UnmappedProperties
		{
			get;
			set;
		}
	}
}
