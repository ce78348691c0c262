/*
 * Declares a root factory with one shared notification center and a Create method for each
 * factory, converter, image resource provider and property mapper. Callers get every collaborator
 * through this one interface.
 */
using MITETOR.Utils.Client.NotificationCenter.Interfaces;
using MITETOR.MetaDataWPF.View.Interfaces;
using MITETOR.MetaDataWPF.ViewModel.Interfaces;
using MITETOR.Utils.Client.Interface;

namespace MITETOR.MetaDataWPF.Interface
{
	public interface ICoreFactory
	{
		/// <summary>
		/// This is a get-only property rather than a Create method, so it is presented as the one
		/// center that callers share.
		/// </summary>
		INotificationCenter SharedNotificationCenter
		{
			get;
		}

		/// <summary>
		/// Each Create method returns an interface type, so callers do not depend on the concrete
		/// class an implementation picks.
		/// </summary>
		IAlbumArtFactory CreateAlbumArtFactory();
		ITrackDataFactory CreateTrackDataFactory();
		IDiscInfoFactory CreateDiscInfoFactory();
		ISimpleDiscInfoFactory CreateSimpleDiscInfoFactory();
		IViewFactory CreateViewFactory();
		IViewModelFactory CreateViewModelFactory();
		IDirectorFactory CreateDirectorFactory();
		INMCoFoundationConverter CreateCoFoundationConverter();
		IImageResourceProvider CreateImageResourceProvider();
		ITrackDataPropertyMapper CreateTrackDataPropertyMapper();
		IDiscInfoPropertyMapper CreateDiscInfoPropertyMapper();
	}
}
