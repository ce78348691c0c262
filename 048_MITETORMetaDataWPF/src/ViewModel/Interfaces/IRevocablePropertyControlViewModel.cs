/*
 * Adds widths, an enabled flag, a settable list of possible values and a string change event to
 * the revocable property contract.
 */
using System.Collections.Generic;
using MITETOR.Utils.Client.Interface;

namespace MITETOR.MetaDataWPF.ViewModel.Interfaces
{
	public interface IRevocablePropertyControlViewModel : IRevocablePropertyViewModel, IViewModel
	{
		event System.Action<string> PropertyValueChanged;
        int Width { get; set; }
        int PropertyControlWidth { get; }
        int RevokeButtonWidth { get; }
		bool IsEnabled { get; set; }
		IList<string> PossibleValues { get; set; }
	}
}
