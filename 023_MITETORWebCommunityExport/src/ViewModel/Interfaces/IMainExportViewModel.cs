/*
 * View-model contract for the main export window. It holds the providers with an index-based
 * selection, the current main control, upload enablement, details visibility and a cursor, plus
 * commands for closing, uploading, showing details and reacting to login and logout.
 */
using MITETOR.Utils.Client.Interface;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace MITETOR.WebCommunity.Export.ViewModel.Interfaces
{
	public interface IMainExportViewModel : IViewModel
	{
		UserControl MainControl { get; }
		ObservableCollection<IProviderViewModel> Providers { get; }
		string CommunityName { get; }
		int SelectedProvider { get; set; }
		bool IsUploadEnabled { get; }
		Visibility DetailsVisibility { get; }
		Cursor Cursor { get; set; }

		ICommand CloseCommand { get; }
		ICommand UploadCommand { get; }
		ICommand ShowDetailsCommand { get; }
		ICommand DidLogoutCommand { get; }
		ICommand DidLoginCommand { get; }
	}
}
