/*
 * Exposes an update message, a command that runs the update, and a writable flag recording whether
 * it ran.
 */
using System.Windows.Input;
using MITETOR.Utils.Client.Interface;

namespace MITETOR.WebCommunity.Export.ViewModel.Interfaces
{
	public interface IUpdateViewModel : IViewModel
	{
		ICommand UpdateCommand { get; }
		string Message { get; }
		bool DidUpdate { get; set; }
	}
}
