/*
 * Turns raw album-art bytes from metadata into a memory stream plus a shared decode function
 * stored on the target, so the image is only built when something calls that function.
 */
using System;
using System.IO;
using System.Windows.Media.Imaging;
using MITETOR.MetaDataWPF.Interface;

namespace MITETOR.MetaDataWPF.Factory
{
	public class AlbumArtFactory : IAlbumArtFactory
	{
		public AlbumArtFactory ()
		{
		}
		
		public void PrepareLazyLoadingAlbumArt (IMetaDataType metaDataType, object albumArtObj)
		{
			try {
				// Null and DBNull both mean there is no art. Any failure, including a value that
				// is not a byte array, is swallowed.
				if (albumArtObj == null || albumArtObj is DBNull) {
					return;
				}
				
				SetAlbumArt(metaDataType, (byte[]) albumArtObj);
			} catch (Exception) {
            }
		}


		static Func<Stream, BitmapFrame> factory =
			theStream => { try {
				// OnLoad decodes the whole stream when the frame is created, so the frame stays
				// usable after the stream is closed; a decode error yields null.
				return BitmapFrame.Create(theStream, 
				                          BitmapCreateOptions.None, 
				                          BitmapCacheOption.OnLoad);		
			} catch (Exception) { return null; }};
		
		private void SetAlbumArt (IMetaDataType metaDataType, byte[] albumArtBytes)
		{
			if (albumArtBytes == null || albumArtBytes.Length == 0) {
				return;
			}
			
			metaDataType.AlbumArt = null;
			metaDataType.AlbumArtStream = new MemoryStream(albumArtBytes);
			metaDataType.AlbumArtFactoryMethod = factory;
		}
	}
}
