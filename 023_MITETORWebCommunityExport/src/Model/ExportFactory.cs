using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using MITETOR.WebCommunity.Export.Model.Interfaces;
using MITETOR.WebCommunity.Core.Interfaces;
using MITETOR.WebCommunity.Export.View.Interfaces;
using MITETOR.WebCommunity.Export.ViewModel;
using MITETOR.WebCommunity.Export.ViewModel.Interfaces;
using MITETOR.WebCommunity.Export.Model;
using MITETOR.WebCommunity.Core.Model;
using MITETOR.WebCommunity.Core.Model.Data;
using MITETOR.WebCommunity.Core;
using MITETOR.WebCommunity.Export.View;
using MITETOR.WebCommunity.Core.View;
using MITETOR.StringResources;
using MITETOR.Utils.Client.NotificationCenter.Interfaces;
using MITETOR.Utils.Client.NotificationCenter;
using MITETOR.Utils.Client.Interface;
using MITETOR.Utils.Client.Tools;
using MITETOR.Utils.Client.IO;
using MITETOR.WebCommunity.Core.Model.IO;
using MITETOR.WebCommunity.Core.ViewModel;
using MITETOR.WebCommunity.Core.ViewModel.Interfaces;
using System.Net;

namespace MITETOR.WebCommunity.Export.Model
{
	/// <summary>
	/// Factory implementation for the application library.
	/// </summary>
	public class ExportFactory : IExportFactory
	{
		/// <summary>
		/// Pack URI into the Core assembly's resource dictionary; the thumbnail provider loads its
		/// default images from it, so the path must follow that assembly's name and folder.
		/// </summary>
		private static readonly string ResourcesFile = "/MITETORWebCommunity.Core;component/Resources/Export.xaml";

		#region Fields
		//Model
		private ICommunityExportDirector _director;
		private ICoreFactory _coreFactory;
		private INotificationCenter _notificationCenter = null;
		private ICommunityExportCommunicator _communicator;
		private IThumbnailProvider _thumnailProvider;
		private IValidator _connectionValidator = null;
		#endregion

        #region Constructor

        /// <summary>
        /// Creates a new instance of this factory
        /// </summary>
        /// <param name="coreFactory">Reference to the core factory</param>
        public ExportFactory(ICoreFactory coreFactory)
		{
			_coreFactory = coreFactory;
			_notificationCenter = new MITETOR.Utils.Client.NotificationCenter.NotificationCenter();
			_thumnailProvider = new ThumbnailProvider(ResourcesFile);
			// arguments for the validator need to be aligned with the arguments the MITETORAuthenticator is using
			_connectionValidator = new InternetConnectionValidator(Properties.Settings.Default.ConnectionCheckUrl, "HEAD", 5000);
		}

        #endregion

        #region ICommunityExportFactory

		/// <summary>
		/// Returns the ICommunityExportDirector, creating it on first use.
		/// </summary>
		/// <returns>The instance of ICommunityExportDirector.</returns>
		public MITETOR.WebCommunity.Export.Model.Interfaces.ICommunityExportDirector CreateDirector()
		{
			if (_director == null)
			{
				// Create Model
				IWebCommunityInfoProvider infoProvider = _coreFactory.CreateWebCommunityInfoProvider();
				IWebUploadManager uploadManager = _coreFactory.CreateWebUploadManager();
				ICommunityProvider communityProvider = _coreFactory.CreateCommunityProvider();

				// The connection check comes before the update check and view creation, so with no
				// connection the user sees one message and no director is cached; the next call
				// tries again.
				if (_connectionValidator.Validate() == false)
				{
					UXMessageBox.Show(Strings.IDS_ERROR_NOINTERNETCONNECTION);
					throw new WebException();
				}

				// we need to handle updates here (so that we don't have a modal view within another modal view)
				bool didUpdate = false;
				// A WebException from the update check is reported with the same no-connection
				// message and then rethrown, so the caller handles both failure paths alike.
				try
				{ didUpdate = HandleUpdates(); }
				catch (WebException)
				{
					UXMessageBox.Show (Strings.IDS_ERROR_NOINTERNETCONNECTION);
					throw; 
				}
				// Declining or failing an offered update also throws, so no director is ever built
				// while a required update is pending.
				if (didUpdate == false)
					throw new WebException("Required updates weren't performed.");
				
				// Create and Initialize View
				IViewFactory viewFactory = CreateViewFactory( communityProvider, infoProvider );
				ViewModelFactory viewModelFactory = new ViewModelFactory(viewFactory, _thumnailProvider, _notificationCenter);

				// Created only once; every later call returns this same director and its shared
				// notification center.
				_director = new CommunityExportDirector( uploadManager, communityProvider, viewModelFactory, viewFactory, _notificationCenter);
			}
			return _director;
		}

		/// <summary>
		/// Returns the ICommunityExportCommunicator, creating it on first use.
		/// </summary>
		/// <returns>The instance of ICommunityExportCommunicator.</returns>
		public ICommunityExportCommunicator CreateCommunicator()
		{
			// Created lazily and cached; the communicator shares the factory's notification
			// center, so its notifications reach the director.
			if (_communicator == null)
			{
				NotificationDataConverter dataConverter = new NotificationDataConverter();
				_communicator = new CommunityExportCommunicator(_notificationCenter, dataConverter, CreateMediaItemFactory(), _coreFactory.WebInstancePool);
			}

			return _communicator;
		}

		/// <summary>
		/// Returns a new instance on every call, unlike the director and communicator.
		/// </summary>
		public IExportMediaItemFactory CreateMediaItemFactory()
		{
			return new ExportMediaItemFactory(new MediaFileInfoProvider(), _thumnailProvider);
		}
		#endregion

		#region Private Methods
		
		/// <summary>
		/// Returns true when no update is offered, otherwise whatever the update dialog reports
		/// after the user closes it.
		/// </summary>
		private bool HandleUpdates()
		{
			IWebUpdateManager updateManager = _coreFactory.CreateWebUpdateManager();
			if (updateManager.IsUpdateAvailable == false)
				return true;

            // because we are a DLL we can't set our own resources and templates for our own window so for any update dialog
            // we need to start up the resources and templates with the FIRST upload call by the user. Because at the point of
            // checking for updates ServiceCenter will be locked and this would result to repeated calls on every new upload.
            ViewFactory viewFactory = new ViewFactory(null);
            ViewModelFactory viewModelFactory = new ViewModelFactory(viewFactory, _thumnailProvider, _notificationCenter);
            IUpdateViewModel viewModel = viewModelFactory.CreateUpdateViewModel(updateManager);
            IWindow updateDialog = viewFactory.CreateUpdateView(viewModel);
			updateDialog.ShowDialog();

			return viewModel.DidUpdate;
		}

		/// <summary>
		/// Maps each uploadable community id to a generator that builds its property panel. Ids
		/// with no branch below get no entry.
		/// </summary>
		private IViewFactory CreateViewFactory(ICommunityProvider communityProvider, IWebCommunityInfoProvider webCommunityInfoProvider)
		{
			Dictionary<string, Func<UserControl>> viewGenerators = new Dictionary<string, Func<UserControl>>();
			
			foreach( ICommunity c in communityProvider.GetCommunitiesForUpload() )
			{
				if( c.Id == "facebook" )
				{
					// no viewmodel needed since not metadata fields needed
					viewGenerators[c.Id] = () => new FacebookPropertiesView(){ DataContext = null };
				}
				else if( c.Id == "flickr" )
				{
					// no viewmodel needed
					viewGenerators[c.Id] = () => new FlickrPropertiesView(){ DataContext = null };
				}
				else if( c.Id == "youtube" )
				{
					// The id is copied into a local so the lambda captures a plain string and not
					// the community object.
					string id = c.Id;
					viewGenerators[c.Id] = () => 
					{ 
						GenericPropertyViewModel viewModel = new GenericPropertyViewModel( id, webCommunityInfoProvider ); 
						// The category is marked required only for this site.
						viewModel.RequiredProperties.Add(UploadProperty.Category); 
						return new YouTubePropertiesView(){ DataContext = viewModel };
					};
				}
				else if( c.Id == "myspace" )
				{
					string id = c.Id;
					viewGenerators[c.Id] = () => 
					{ 
						GenericPropertyViewModel viewModel = new GenericPropertyViewModel( id, webCommunityInfoProvider ); 
						return new MySpacePropertiesView(){ DataContext = viewModel };
					};
				}
				else if( c.Id == "mynero" )
				{
					string id = c.Id;
					viewGenerators[c.Id] = () => 
					{ 
						GenericPropertyViewModel viewModel = new GenericPropertyViewModel( id, webCommunityInfoProvider ); 
						// This id gets a view whose name does not match the id; keep the pairing
						// as written.
						return new MyEllemexPropertiesView(){ DataContext = viewModel };
					};
				}
				else if( c.Id == "kwick" )
				{
					string id = c.Id;
					viewGenerators[c.Id] = () => 
					{ 
						GenericPropertyViewModel viewModel = new GenericPropertyViewModel( id, webCommunityInfoProvider ); 
						return new KwickPropertiesView(){ DataContext = viewModel };
					};
				}
				
			}
			IViewFactory viewFactory = new ViewFactory( viewGenerators );
			return viewFactory;
		}
		#endregion
	}
}
