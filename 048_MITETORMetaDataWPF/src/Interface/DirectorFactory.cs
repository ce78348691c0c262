/*
 * Creates each dialog director with fresh views, view models and data factories, taken from the
 * core factory on every call.
 */
namespace MITETOR.MetaDataWPF.Interface
{
	public class DirectorFactory : IDirectorFactory
	{
		private ICoreFactory CoreFactory { get; set; }
		
		public DirectorFactory (ICoreFactory coreFactory)
		{
			CoreFactory = coreFactory;
		}

		public INoMatchDirector CreateNoMatchDirector ()
		{
			return new NoMatchDirector(CoreFactory.CreateViewFactory(), CoreFactory.CreateViewModelFactory());
		}
		
		public IGetMetaDataDirector CreateGetMetaDataDirector ()
		{
			// The get-metadata and song-edit directors also receive the core factory's shared
			// notification center, the same one the view-model factory was given.
			return new GetMetaDataDirector(CoreFactory.CreateViewFactory(), CoreFactory.CreateViewModelFactory(), 
			                               CoreFactory.CreateTrackDataFactory(), CoreFactory.SharedNotificationCenter);
		}
		
		public IMultiMatchDirector CreateMultiMatchDirector ()
		{
			return new MultiMatchDirector(CoreFactory.CreateViewFactory(), CoreFactory.CreateViewModelFactory(),
			                              CoreFactory.CreateDiscInfoFactory(), CoreFactory.CreateImageResourceProvider());
		}
		
		public IEditMetaDataDirector CreateEditMetaDataDirector ()
		{
			return new EditMetaDataDirector(CoreFactory.CreateViewFactory(), CoreFactory.CreateViewModelFactory(),
			                                CoreFactory.CreateDiscInfoFactory(), CoreFactory.CreateSimpleDiscInfoFactory());
		}
		
		public IEditSongViewDirector CreateEditSongViewDirector ()
		{
			// The track-data factory and the mapper passed here are separate instances, each with
			// its own album-art factory.
			return new EditSongViewDirector(CoreFactory.CreateViewFactory(), CoreFactory.CreateViewModelFactory(),
			                                CoreFactory.CreateTrackDataFactory(), CoreFactory.CreateTrackDataPropertyMapper(), CoreFactory.SharedNotificationCenter);
		}
	}
}
