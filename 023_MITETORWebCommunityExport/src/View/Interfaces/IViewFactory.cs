using MITETOR.WebCommunity.Export.ViewModel.Interfaces;
using MITETOR.Utils.Client.Interface;
using MITETOR.WebCommunity.Core.ViewModel.Interfaces;
using System.Windows.Controls;

namespace MITETOR.WebCommunity.Export.View.Interfaces
{
    /// <summary>
    /// Common interface for all Community Export view factories.
    /// </summary>
    public interface IViewFactory
    {
        /// <summary>
        /// In ViewFactory, each holds the window from the latest matching Create call, or null if
        /// that method has not been called yet.
        /// </summary>
        IWindow MainExportView { get; }
        IWindow UpdateView { get; }
        IWindow UploadWindowView { get; }
        IWindow DetailsView { get; }
        IWindow WebView { get; }

        /// <summary>
        /// Creates an application's main window.
        /// </summary>
        /// <returns>The application's main view.</returns>
        IWindow CreateMainExportView(IMainExportViewModel viewModel);
        /// <summary>
        /// Creates the window that lists per-item upload results for the given view model.
        /// </summary>
        IWindow CreateDetailsView(IDetailsViewModel viewModel);
        /// <summary>
        /// Creates an application's window for update messages.
        /// </summary>
        /// <returns>The application's update window.</returns>
        IWindow CreateUpdateView(IUpdateViewModel viewModel);
        /// <summary>
        /// Creates an application's window for specific community web sites.
        /// </summary>
        /// <returns>The application's community window.</returns>
        IWindow CreateWebView(IWebViewModel viewModel);
        /// <summary>
        /// Creates the upload window bound to the given view model.
        /// </summary>
        IWindow CreateUploadWindowView(IUploadWindowViewModel viewModel);

		/// <summary>
		/// Creates a login control.
		/// </summary>
		/// <returns>The login control.</returns>
		UserControl CreateLoginView (ILoginViewModel viewModel);
		/// <summary>
		/// Each of these returns a new control whose DataContext is the given view model.
		/// </summary>
		UserControl CreateAuthorizationView(IAuthorizationViewModel viewModel);
		UserControl CreateCommunityPlaceholderView (ICommunityPlaceholderViewModel viewModel);
		/// <summary>
		/// Takes a community id instead of a view model. The returned control comes from a
		/// per-community creator and gets no DataContext here.
		/// </summary>
		UserControl CreatePropertyView (string communityId);
		UserControl CreateLoadingView (ILoadingViewModel viewModel);
		UserControl CreateUploadView (IUploadViewModel viewModel);
		UserControl CreateUploadFinishedView (IUploadFinishedViewModel viewModel);
		UserControl CreateFormatNotSupportedView (IFormatNotSupportedViewModel viewModel);
	}
}
