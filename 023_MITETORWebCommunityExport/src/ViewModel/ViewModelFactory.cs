using System;
using System.Collections.Generic;
using MITETOR.Utils.Client.Interface;
using MITETOR.Utils.Client.NotificationCenter.Interfaces;
using MITETOR.WebCommunity.Core.Interfaces;
using MITETOR.WebCommunity.Core.Model.Data;
using MITETOR.WebCommunity.Core.ViewModel;
using MITETOR.WebCommunity.Core.ViewModel.Interfaces;
using MITETOR.WebCommunity.Export.Model.Interfaces;
using MITETOR.WebCommunity.Export.View.Interfaces;
using MITETOR.WebCommunity.Export.ViewModel.Interfaces;
using MITETOR.StringResources;
using MITETOR.WebCommunity.Core.Model;
using MITETOR.WebCommunity.Export.Model;

namespace MITETOR.WebCommunity.Export.ViewModel
{
	/// <summary>
	/// The view model factory for all shared view models.
	/// </summary>
	public class ViewModelFactory : IViewModelFactory
	{
		#region Variables

		#endregion

		#region Properties

		/// <summary>
		/// Gets or sets the view factory.
		/// </summary>
		/// <value>
		/// The view factory.
		/// </value>
		private IViewFactory ViewFactory { get; set; }

		/// <summary>
		/// Handed to every main, upload and upload window view model this factory creates.
		/// </summary>
		private INotificationCenter NotificationCenter { get; set; }

		/// <summary>
		/// Only the format-not-supported view model receives this provider.
		/// </summary>
		private IThumbnailProvider ThumbnailProvider { get; set; }

		#endregion

		#region Constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="ViewModelFactory"/> class.
		/// </summary>
		/// <param name="viewFactory">The view factory.</param>
		public ViewModelFactory( IViewFactory viewFactory, IThumbnailProvider thumbnailProvider, INotificationCenter notificationCenter )
		{
			// Stored as given; none of the three arguments is checked for null here.
			ViewFactory = viewFactory;
			NotificationCenter = notificationCenter;
			ThumbnailProvider = thumbnailProvider;
		}

		#endregion

		#region Methods

		#region ViewModelFactoryImplementation
		/// <summary>
		/// Read each time a view model is created, so only view models created after this is set
		/// receive the handler. While it is null, a view model's own HandleError is left as it was.
		/// </summary>
		public Action<string, Exception, bool> GeneralErrorHandler { get; set; }

		/// <summary>
		/// Creates the main export view model.
		/// </summary>
		/// <returns>The main export view model.</returns>
		public IMainExportViewModel CreateMainExportViewModel( IWebExportProxy webExportProxy, IMediaItemSource itemSource, IMediaItemValidator mediaItemValidator, bool hideUploadWindowWhenOpened)
		{
			// Passing this factory lets the main view model create its child view models with the
			// same view factory, notification center and error handler.
			return InjectErrorHandler( new MainExportViewModel(webExportProxy, itemSource, mediaItemValidator, this, ViewFactory) { NotificationCenter = NotificationCenter, HideUploadWindowWhenOpened = hideUploadWindowWhenOpened} );
		}

		/// <summary>
		/// Creates the media item view model.
		/// </summary>
		/// <param name="mediaItem">The media item.</param>
		/// <returns>The media item view model.</returns>
		public IMediaItemViewModel CreateMediaItemViewModel( IMediaItem mediaItem )
		{
			return InjectErrorHandler( new MediaItemViewModel(mediaItem) );
		}

		/// <summary>
		/// Creates the provider view model.
		/// </summary>
		/// <param name="community">The community.</param>
		/// <returns>The provider view model.</returns>
		public IProviderViewModel CreateProviderViewModel( ICommunity community )
		{
			return InjectErrorHandler( new ProviderViewModel(community) );
		}

		/// <summary>
		/// Creates the details view model.
		/// </summary>
		/// <param name="mediaItems">The media items.</param>
		/// <returns>The details view model.</returns>
		public IDetailsViewModel CreateDetailsViewModel( IList<IMediaItem> mediaItems, string message )
		{
			return InjectErrorHandler( new DetailsViewModel(mediaItems, message) );
		}

		/// <summary>
		/// Creates the upload view model.
		/// </summary>
		/// <param name="webExportProxy">The web export proxy.</param>
		/// <param name="mediaItems">The media items which should be uploaded.</param>
		/// <returns>The upload view model.</returns>
		public IUploadViewModel CreateUploadViewModel( IWebExportProxy webExportProxy, IList<IMediaItem> mediaItems )
		{
			// Each upload view model gets its own new stream provider, transfer calculator and
			// validator. It does not receive the validator given to CreateMainExportViewModel.
			return InjectErrorHandler( new UploadViewModel(webExportProxy, new StreamProvider(), mediaItems, new TransferCalculator(), new MediaItemValidator()) { NotificationCenter = NotificationCenter } );
		}

		/// <summary>
		/// Creates the upload window view model.
		/// </summary>
		/// <param name="webExportProxy">The web export proxy.</param>
		/// <param name="mediaItems">The media items.</param>
		/// <param name="generalProperties">(optional) General properties which should be applied to the mediaItems</param>
		/// <returns>The upload window view model.</returns>
		public IUploadWindowViewModel CreateUploadWindowViewModel( IWebExportProxy webExportProxy, IList<IMediaItem> mediaItems, IDictionary<UploadProperty, string> generalProperties )
		{
			// Built through CreateUploadViewModel so the inner view model also receives the error
			// handler and notification center.
			IUploadViewModel uploadViewModel = CreateUploadViewModel(webExportProxy, mediaItems);
			// Set before the window view model wraps it. It may be null, since the general
			// properties are optional.
			uploadViewModel.GeneralProperties = generalProperties;
			return InjectErrorHandler( new UploadWindowViewModel(uploadViewModel, ViewFactory, this) { NotificationCenter = NotificationCenter } );
		}

		/// <summary>
		/// Creates the login view model.
		/// </summary>
		/// <param name="community">The community.</param>
		/// <returns>The login view model.</returns>
		public ILoginViewModel CreateLoginViewModel( ICommunity community )
		{
			return InjectErrorHandler( new LoginViewModel(community) );
		}

		/// <summary>
		/// Creates the authorization view model.
		/// </summary>
		/// <param name="community">The community.</param>
		/// <returns>The authorization view model.</returns>
		public IAuthorizationViewModel CreateAuthorizationViewModel( ICommunity community )
		{
			return InjectErrorHandler( new AuthorizationViewModel(community, ViewFactory, this) );
		}

		/// <summary>
		/// Creates the web view model.
		/// </summary>
		/// <param name="title">The title.</param>
		/// <param name="webAddress">The web address.</param>
		/// <returns>The web view model.</returns>
		public IWebViewModel CreateWebViewModel( string title, Uri webAddress )
		{
			// The third argument is fixed to true for every web view model built here.
			return InjectErrorHandler( new WebViewModel(title, webAddress, true) );
		}

		/// <summary>
		/// Creates the update view model.
		/// </summary>
		/// <param name="webUpdateManager">The web update manager.</param>
		/// <returns>The update view model.</returns>
		public IUpdateViewModel CreateUpdateViewModel( IWebUpdateManager webUpdateManager )
		{
			return InjectErrorHandler( new UpdateViewModel(webUpdateManager) );
		}

		/// <summary>
		/// Creates the community placeholder view model.
		/// </summary>
		/// <param name="mediaItems">The media items.</param>
		public ICommunityPlaceholderViewModel CreateCommunityPlaceholderViewModel( ICommunity community, IList<IMediaItem> mediaItems )
		{
			return InjectErrorHandler( new CommunityPlaceholderViewModel(community, mediaItems, ViewFactory, this) );
		}

		/// <summary>
		/// Creates the loading view model.
		/// </summary>
		/// <param name="message">The message.</param>
		/// <returns>The loading view model.</returns>
		public ILoadingViewModel CreateLoadingViewModel( string message )
		{
			return InjectErrorHandler( new LoadingViewModel { Message = message } );
		}

		/// <summary>
		/// Creates the upload finished view model.
		/// </summary>
		/// <param name="communityName">Name of the community.</param>
		/// <param name="mediaItems">The media items.</param>
		/// <returns>The upload finished view model.</returns>
		public IUploadFinishedViewModel CreateUploadFinishedViewModel( string communityName, IList<IMediaItem> mediaItems )
		{
			return InjectErrorHandler( new UploadFinishedViewModel(communityName, mediaItems, ViewFactory, this) );
		}

		/// <summary>
		/// Creates the format not supported view model.
		/// </summary>
		/// <param name="title">The title.</param>
		/// <param name="mediaType">Type of the media.</param>
		/// <returns>The format not supported view model.</returns>
		public IFormatNotSupportedViewModel CreateFormatNotSupportedViewModel( string title, MediaType mediaType )
		{
			return InjectErrorHandler( new FormatNotSupportedViewModel(ThumbnailProvider, title, mediaType) );
		}

		#region Helper methods

		/// <summary>
		/// Returns the same instance it was given, so each Create method can wrap its constructor
		/// call inline. The generic type keeps the concrete type without a cast.
		/// </summary>
		private T InjectErrorHandler<T>(T viewModel) where T : IViewModel{
			// Skipping null keeps any handler the view model set itself, instead of overwriting it
			// with null.
			if (GeneralErrorHandler != null)
				viewModel.HandleError = GeneralErrorHandler;
			return viewModel;
		}

		#endregion

		#endregion

		#endregion
	}
}
