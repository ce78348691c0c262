/*
 * View-model contract for a community's upload pane. It holds the media items to send, the
 * signed-in user and community name, terms-of-use text with a command, a user-change command, and
 * the properties control with its view model.
 */
using System.Collections.ObjectModel;
using System.Windows.Controls;
using System.Windows.Input;
using MITETOR.Utils.Client.Interface;

namespace MITETOR.WebCommunity.Export.ViewModel.Interfaces
{
	public interface ICommunityPlaceholderViewModel : IViewModel
	{
		ObservableCollection<IMediaItemViewModel> MediaItems { get; }
		Cursor Cursor { get; set; }
		UserControl PropertiesControl { get; }
		string CurrentUser { get; }
		string CommunityName { get; }
		string TermsOfUse { get; }
		ICommand ChangeUserCommand { get; }
		ICommand TermsOfUseCommand { get; }

		IPropertyViewModel PropertyViewModel { get; }
	}
}
