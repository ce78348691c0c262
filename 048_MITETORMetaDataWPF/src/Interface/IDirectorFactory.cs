/*
 * Declares one creation method per dialog director. Each returns the director's interface, so an
 * implementation can be swapped.
 */
namespace MITETOR.MetaDataWPF.Interface
{
	public interface IDirectorFactory
	{
		INoMatchDirector CreateNoMatchDirector();
		IGetMetaDataDirector CreateGetMetaDataDirector();
		IMultiMatchDirector CreateMultiMatchDirector();
		IEditMetaDataDirector CreateEditMetaDataDirector();
		IEditSongViewDirector CreateEditSongViewDirector();
	}
}
