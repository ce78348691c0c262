/*
 * Builds each dialog window by constructing the matching view class and setting its DataContext to
 * the view model passed in. The view's bindings then read from that model.
 */
using MITETOR.MetaDataWPF.Interface;
using MITETOR.MetaDataWPF.ViewModel.Interfaces;
using MITETOR.MetaDataWPF.View.Interfaces;
using MITETOR.Utils.Client.Interface;

namespace MITETOR.MetaDataWPF.View
{
	public class ViewFactory : IViewFactory
	{
		#region IViewFactory Members

		/// <summary>
		/// Every call creates a new window and nothing is cached, so two calls with the same view
		/// model give two separate windows.
		/// </summary>
		public IWindow CreateNoMatchView(INoMatchViewModel viewModel)
		{
			// A null view model is not rejected; the window is simply given a null DataContext.
			return new NoMatchView() { DataContext = viewModel };
		}

		public IWindow CreateGetMetaDataView(IGetMetaDataViewModel viewModel)
		{
			return new GetMetaDataView() { DataContext = viewModel };
		}

		public IWindow CreateMultiMatchView(IMultiMatchViewModel viewModel)
		{
			return new MultiMatchView() { DataContext = viewModel };
		}

		public IWindow CreateEditMetaDataView(IEditMetaDataViewModel viewModel)
		{
			return new EditMetaDataView() { DataContext = viewModel };
		}

		public IWindow CreateMessageView(IMessageViewModel viewModel)
		{
			return new MessageView() { DataContext = viewModel };
		}

		public IWindow CreateEditSongView(IEditSongViewModel viewModel)
		{
			return new EditSongView() { DataContext = viewModel };
		}

		#endregion
	}
}
