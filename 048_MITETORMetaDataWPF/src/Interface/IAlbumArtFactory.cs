/*
 * Declares a single method that prepares a metadata object's album art from an untyped source
 * object.
 */
namespace MITETOR.MetaDataWPF.Interface
{
	public interface IAlbumArtFactory
	{
		void PrepareLazyLoadingAlbumArt(IMetaDataType metaDataType, object albumArtObj);
	}
}
