/*
 * Builds and controls the export dialog windows on top of BaseDirector. The overload that takes
 * media items hands them to the base ComposeView, and CreateViewModel copies them and wires an
 * export proxy, an item collection and a validator into the main export view model. The proxy gets
 * the communities available for upload plus the upload manager. Close, hide and activate are
 * forwarded to the update, main export and upload windows, skipping any that are missing or not
 * open. RetrieveResults later turns the stored item copy into transfer results, and errors
 * reported by view models go through GeneralErrorHandler.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MITETOR.Utils.Client.Abstract;
using MITETOR.Utils.Client.Interface;
using MITETOR.Utils.Client.NotificationCenter;
using MITETOR.Utils.Client.NotificationCenter.Interfaces;
using MITETOR.WebCommunity.Core.Interfaces;
using MITETOR.WebCommunity.Core.Model.Data;
using MITETOR.WebCommunity.Core.View;
using MITETOR.WebCommunity.Export.Interop.CoClasses;
using MITETOR.WebCommunity.Export.Interop.Interfaces;
using MITETOR.WebCommunity.Export.Model.Interfaces;
using MITETOR.WebCommunity.Export.Model.Web;
using MITETOR.WebCommunity.Export.View.Interfaces;
using MITETOR.WebCommunity.Export.ViewModel.Interfaces;
using System.Windows;
using MITETOR.WebCommunity.Core.Model;

namespace MITETOR.WebCommunity.Export.Model
{
	public class CommunityExportDirector : BaseDirector<IWindow, IMainExportViewModel>, ICommunityExportDirector, IObserver
	{
		private static readonly string OBSERVER_ID = "MITETOR.WebCommunity.Export.CommunityExportDirector";
		
		private INotificationCenter _notificationCenter;
		private ICommunityProvider _communityProvider;
		private IViewModelFactory _viewModelFactory;
		private IViewFactory _viewFactory;
		private IWebUploadManager _webUploadManager;

		private List<IMediaItem> MediaItems { get; set; }

		private bool _dialogIsOpen;

		/// <summary>
		/// Each get builds a new delegate. Visible errors show a message box owned by the window
		/// FindActiveWindow picks, or a message box with no owner when none is found. Other errors
		/// go to HandleSilentException together with the exception.
		/// </summary>
		private Action<string, Exception, bool> GeneralErrorHandler
		{
			get
			{
				return (msg, ex, visible) =>
				{
					if (visible)
					{
						var window = FindActiveWindow();
						
						if (window != null)
						{
							UXMessageBox.Show(window, msg);
						}
						else
						{
							UXMessageBox.Show(msg);
						}
					}
					else
					{
						HandleSilentException(msg, ex);
					}
				};
			}
		}

		public CommunityExportDirector(IWebUploadManager webUploadManager, ICommunityProvider communityProvider, IViewModelFactory viewModelFactory, IViewFactory viewFactory, //
			INotificationCenter notificationCenter)
		{
			_webUploadManager = webUploadManager;
			_communityProvider = communityProvider;
			_viewModelFactory = viewModelFactory;
			_viewFactory = viewFactory;
			_dialogIsOpen = false;

			// This assignment registers the DialogDidClose observer; the error handler is handed
			// to the view model factory before any view model exists.
			NotificationCenter = notificationCenter;
			_viewModelFactory.GeneralErrorHandler = GeneralErrorHandler;
		}
		~CommunityExportDirector()
		{
			NotificationCenter.StopObserving(this);
		}

		public INotificationCenter NotificationCenter
		{
			get
			{
				return global::MITETOR.Utils.Client.NotificationCenter.NotificationCenter.SafeGet(_notificationCenter);
			}
			set
			{
				global::MITETOR.Utils.Client.NotificationCenter.NotificationCenter.SafeSet(ref _notificationCenter, value);
				RegisterAsObserver();
			}
		}

		public string ObserverId
		{
			get
			{
				return OBSERVER_ID;
			}
		}

		private void RegisterAsObserver()
		{
			NotificationCenter.Observe(this, Notifications.DialogDidClose, null, (name, sender, data) =>
			{
				_dialogIsOpen = false;
			});
		}

		protected override void PerformCleanup()
		{
		}
		
		/// <summary>
		/// This overload always throws, so callers must use the overload that also supplies the
		/// media item list.
		/// </summary>
		public override void ComposeView(bool showModal, System.Windows.Window owner)
		{
			throw new NotSupportedException("Please call ComposeView(bool, Window, IList<IMediaItem>)");
		}

		protected override IWindow CreateView(IMainExportViewModel viewModel)
		{
			return _viewFactory.CreateMainExportView(viewModel);
		}

		protected override IMainExportViewModel CreateViewModel(params object[] args)
		{

			// Exactly one argument is accepted. An argument that isn't an IList<IMediaItem>
			// becomes null through the as cast and is reported as ArgumentNullException.
			if (args.Count() != 1) throw new ArgumentException();

			var mediaItems = args[0] as IList<IMediaItem>;
			if (mediaItems == null) throw new ArgumentNullException("mediaItems", "The MediaItem list can't be null");

			// RetrieveResults reads this copy; it holds the same item objects, so results set on
			// them during the upload show up there.
			MediaItems = mediaItems.ToList();

			IWebExportProxy exportProxy = new WebExportProxy(_communityProvider.GetCommunitiesForUpload(), _webUploadManager);
			IMediaItemCollection collection = new MediaItemCollection(MediaItems);
			IMediaItemValidator validator = new MediaItemValidator();

			return _viewModelFactory.CreateMainExportViewModel(exportProxy, collection, validator, true);

		}

		public void ComposeView(bool showModal, System.Windows.Window owner, IList<IMediaItem> mediaItems)
		{
			base.ComposeView(showModal, owner, mediaItems);
		}

		public IList<ITransferResultItem> RetrieveResults()
		{
			// Before any view model has been created there is nothing to report, so an empty list
			// is returned.
			if (MediaItems == null) return new List<ITransferResultItem>();

			var results = MediaItems.Select(item =>
			{
				// An item counts as successful only when its result is Uploaded; every
				// other result is reported as a failure.
				bool success = item.Result == ResultType.Uploaded;
				// The message is the enum name, so an uploaded item yields its URI, true and
				// "Uploaded".
				return new TransferResultItem(item.URI, success, item.Result.ToString());
			}).ToList<ITransferResultItem>();

			return results;
		}

		public override void CloseView()
		{
			Func<IWindow, object> closeView = (view) =>
			{
				view.Close();
				return null;
			};

			// A window that is null or not open is skipped, so closing is safe to call at any
			// stage of the dialog.
			TellViewToPerformFunction(_viewFactory.UpdateView, closeView, null);
			TellViewToPerformFunction(_viewFactory.MainExportView, closeView, null);
			TellViewToPerformFunction(_viewFactory.UploadWindowView, closeView, null);
		}

		public override void HideView()
		{
			Func<IWindow, object> hideView = (view) =>
			{
				view.Hide();
				return null;
			};
			
			TellViewToPerformFunction(_viewFactory.UpdateView, hideView, null);
			TellViewToPerformFunction(_viewFactory.MainExportView, hideView, null);
			TellViewToPerformFunction(_viewFactory.UploadWindowView, hideView, null);
		}

		/// <summary>
		/// A missing or closed window counts as success through the fallback true. The result is
		/// false only if an open window's Activate returns false.
		/// </summary>
		public override bool ActivateView()
		{
			Func<IWindow, bool> actiavteView = (view) =>
			{
				view.Show();
				return view.Activate();
			};
			
			bool success = true;
			// The &= operator doesn't short-circuit, so all three windows are shown even after an
			// earlier activation fails.
			success &= TellViewToPerformFunction(_viewFactory.UpdateView, actiavteView, true);
			success &= TellViewToPerformFunction(_viewFactory.MainExportView, actiavteView, true);
			success &= TellViewToPerformFunction(_viewFactory.UploadWindowView, actiavteView, true);
			return success;
		}
		
		/// <summary>
		/// The upload window wins over the main export window, which wins over the update window.
		/// Unlike TellViewToPerformFunction, IsOpen isn't checked here. If the first non-null view
		/// isn't a WPF Window, the cast gives null and the message box is shown without an owner.
		/// </summary>
		private Window FindActiveWindow()
		{
			if (_viewFactory.UploadWindowView != null)
				return _viewFactory.UploadWindowView as Window;

			if (_viewFactory.MainExportView != null)
				return _viewFactory.MainExportView as Window;

			if (_viewFactory.UpdateView != null)
				return _viewFactory.UpdateView as Window;

			return null;
		}

		/// <summary>
		/// Runs func only on a non-null, open window; otherwise fallbackReturn is returned
		/// unchanged.
		/// </summary>
		private T TellViewToPerformFunction<T>(IWindow view, Func<IWindow, T> func, T fallbackReturn)
		{
			if (view != null && view.IsOpen)
				return func(view);

			return fallbackReturn;
		}

		private void HandleSilentException(string msg, Exception ex)
		{
		}
	}
}
