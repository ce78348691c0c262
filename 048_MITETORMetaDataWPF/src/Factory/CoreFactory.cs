/*
 * Builds the module's factories, mappers and providers. Every Create method returns a new
 * instance, and only the notification center is kept, created on first access and then shared.
 * CreateViewModelFactory and the director factory both take SharedNotificationCenter, so view
 * models and directors made from one CoreFactory use the same center.
 */
using MITETOR.MetaDataWPF.Interface;
using MITETOR.MetaDataWPF.View;
using MITETOR.MetaDataWPF.View.Interfaces;
using MITETOR.MetaDataWPF.ViewModel;
using MITETOR.MetaDataWPF.ViewModel.Interfaces;
using MITETOR.MetaDataWPF.Mappers;
using MITETOR.Utils.Client.Interface;
using MITETOR.Utils.Client.Tools;
using MITETOR.Utils.Client.NotificationCenter.Interfaces;
using MITETOR.Utils.Client.NotificationCenter;

namespace MITETOR.MetaDataWPF.Factory
{
	public class CoreFactory : ICoreFactory
	{
		/// <summary>
		/// WPF pack-style component path to the image resource dictionary inside the
		/// MITETORMetaDataWPF assembly.
		/// </summary>
		private const string ResourcesFile = "/MITETORMetaDataWPF;component/Resources/ImageResources.xaml";
		
		private INotificationCenter _sharedNotificationCenter;
		public INotificationCenter SharedNotificationCenter { 
			get { 
				// Created lazily and then reused for the life of this factory instance.
				return _sharedNotificationCenter ?? 
					(_sharedNotificationCenter = new NotificationCenter()); 
			}
		}
		
		public IAlbumArtFactory CreateAlbumArtFactory ()
		{
			return new AlbumArtFactory();
		}
		
		public ITrackDataFactory CreateTrackDataFactory ()
		{
			return new TrackDataFactory(CreateAlbumArtFactory(), CreateTrackDataPropertyMapper());
		}

		public IDiscInfoFactory CreateDiscInfoFactory ()
		{
			// Each call builds its own track-data factory, album-art factory and mapper instead of
			// reusing existing ones.
			return new DiscInfoFactory(CreateTrackDataFactory(), CreateAlbumArtFactory(), CreateDiscInfoPropertyMapper());
		}
		
		public ISimpleDiscInfoFactory CreateSimpleDiscInfoFactory ()
		{
			return new SimpleDiscInfoFactory(CreateCoFoundationConverter(), CreateDiscInfoPropertyMapper(), CreateTrackDataPropertyMapper());
		}
		
		public IViewFactory CreateViewFactory ()
		{
			return new ViewFactory();
		}
		
		public IViewModelFactory CreateViewModelFactory ()
		{
			return new ViewModelFactory(SharedNotificationCenter);
		}
		
		public IDirectorFactory CreateDirectorFactory ()
		{
			// Passes itself so directors get their dependencies, including the shared center, from
			// this same instance.
			return new DirectorFactory(this);
		}
		
		public INMCoFoundationConverter CreateCoFoundationConverter ()
		{
			return new NMCoFoundationConverter();
		}
		
		public IImageResourceProvider CreateImageResourceProvider ()
		{
			return new ImageResourceProvider(ResourcesFile);
		}
		
		public ITrackDataPropertyMapper CreateTrackDataPropertyMapper ()
		{
			return new TrackDataPropertyMapper(CreateAlbumArtFactory());
		}
		
		public IDiscInfoPropertyMapper CreateDiscInfoPropertyMapper ()
		{
			return new DiscInfoPropertyMapper(CreateAlbumArtFactory());
		}
	}
}
