/*
 * Contract for a yes/no prompt: Yes and No commands, each paired with a button-pressed event.
 */
using System;

namespace MITETOR.MetaDataWPF.ViewModel.Interfaces
{
	public interface INoMatchViewModel
    {
        event Action YesButtonPressed;
        event Action NoButtonPressed;
        System.Windows.Input.ICommand YesCommand { get; }
        System.Windows.Input.ICommand NoCommand { get; }
    }
}
