/*
 * Extends a revocable property view model with a change command and a visibility for the add
 * control.
 */
using System.Windows;
using System.Windows.Input;

namespace MITETOR.MetaDataWPF.ViewModel.Interfaces
{
	public interface IAlbumArtViewModel : IRevocablePropertyViewModel
	{
		ICommand ChangeCommand
		{
			get;
		}

		Visibility AddVisibility
		{
			get;
		}
	}
}
