/*
 * Builds each export window and control and sets the given view model as its DataContext. Window
 * creators also keep the newest instance in the matching property, so later callers can reach it;
 * another call replaces that reference without closing the earlier window. Control creators keep
 * nothing. Property views come from per-community creator delegates supplied at construction.
 */
using MITETOR.StringResources;
using MITETOR.Utils.Client.Interface;
using MITETOR.WebCommunity.Core.View;
using MITETOR.WebCommunity.Core.ViewModel.Interfaces;
using MITETOR.WebCommunity.Export.View.Interfaces;
using MITETOR.WebCommunity.Export.ViewModel.Interfaces;
using System;
using System.Collections.Generic;
using System.Windows.Controls;

namespace MITETOR.WebCommunity.Export.View
{
    /// <summary>
    /// Community Export view factory.
    /// </summary>
    public class ViewFactory : IViewFactory
	{
		/// <summary>
		/// Map relating community IDs with their specific property views' creators.
		/// </summary>
		private IDictionary<string, Func<UserControl>> CommunityPropertyViewsCreator { get; set; }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="communityPropertyViewsCreators">Map relating community IDs with specific property views' creators.</param>
		public ViewFactory(IDictionary<string, Func<UserControl>> communityPropertyViewsCreators)
		{
			// Keeps the caller's dictionary reference rather than a copy, so entries added to it
			// later are also visible here.
			CommunityPropertyViewsCreator = communityPropertyViewsCreators;
		}

        #region From IViewFactory

        public IWindow MainExportView { get; private set; }
        public IWindow UpdateView { get; private set; }
        public IWindow UploadWindowView { get; private set; }
        public IWindow DetailsView { get; private set; }
        public IWindow WebView { get; private set; }

        /// <summary>
        /// Each window creator follows the same steps: create the window, store it in its property,
        /// set the DataContext, and return the stored instance.
        /// </summary>
        public IWindow CreateMainExportView (IMainExportViewModel viewModel)
		{
            MainExportView = new MainExportView();
			MainExportView.DataContext = viewModel;

			return MainExportView;
		}

        public IWindow CreateDetailsView(IDetailsViewModel viewModel)
        {
            DetailsView = new DetailsView();
            DetailsView.DataContext = viewModel;

            return DetailsView;
        }

        public IWindow CreateWebView(IWebViewModel viewModel)
        {
            WebView = new WebView { DataContext = viewModel };
            return WebView;
        }

        public IWindow CreateUpdateView (IUpdateViewModel viewModel)
		{
            UpdateView = new UpdateView();
			UpdateView.DataContext = viewModel;

			return UpdateView;
		}

        public IWindow CreateUploadWindowView(IUploadWindowViewModel viewModel)
        {
            UploadWindowView = new UploadWindowView();
            UploadWindowView.DataContext = viewModel;

            return UploadWindowView;
        }

        /// <summary>
        /// Control creators return a fresh instance on every call and do not record it anywhere.
        /// </summary>
        public UserControl CreateAuthorizationView(IAuthorizationViewModel viewModel)
		{
			return new AuthorizationView { DataContext = viewModel };
		}

		public UserControl CreateLoginView (ILoginViewModel viewModel)
		{
			return new LoginView { DataContext = viewModel };
		}

		public UserControl CreateCommunityPlaceholderView (ICommunityPlaceholderViewModel viewModel)
		{
			return new CommunityPlaceholderView { DataContext = viewModel };
		}

		/// <summary>
		/// Looks up the creator by community ID and invokes it. An unknown ID throws
		/// KeyNotFoundException from the dictionary indexer. The returned control has no
		/// DataContext set here, so it inherits one from the element that hosts it.
		/// </summary>
		public UserControl CreatePropertyView (string communityId)
		{
			return CommunityPropertyViewsCreator[communityId]();
		}

		public UserControl CreateLoadingView (ILoadingViewModel viewModel)
		{
			return new LoadingView { DataContext = viewModel };
		}

		public UserControl CreateUploadView (IUploadViewModel viewModel)
		{
			return new UploadView { DataContext = viewModel };
		}

		public UserControl CreateUploadFinishedView (IUploadFinishedViewModel viewModel)
		{
			return new UploadFinishedView { DataContext = viewModel };
		}

		public UserControl CreateFormatNotSupportedView (IFormatNotSupportedViewModel viewModel)
		{
			return new FormatNotSupportedView { DataContext = viewModel };
		}
#endregion
	}
}
