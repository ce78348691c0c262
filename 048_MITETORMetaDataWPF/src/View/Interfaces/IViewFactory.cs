/*
 * Declares one method per dialog that builds a window for a given view model. Each returns
 * IWindow, so callers do not depend on the concrete view classes.
 */
using MITETOR.MetaDataWPF.ViewModel.Interfaces;
using MITETOR.Utils.Client.Interface;

namespace MITETOR.MetaDataWPF.View.Interfaces
{
	public interface IViewFactory
	{
		IWindow CreateNoMatchView(INoMatchViewModel viewModel);
		IWindow CreateGetMetaDataView(IGetMetaDataViewModel viewModel);
		IWindow CreateMultiMatchView(IMultiMatchViewModel viewModel);
		IWindow CreateEditMetaDataView(IEditMetaDataViewModel viewModel);
		IWindow CreateMessageView(IMessageViewModel viewModel);
		IWindow CreateEditSongView(IEditSongViewModel viewModel);
	}
}
