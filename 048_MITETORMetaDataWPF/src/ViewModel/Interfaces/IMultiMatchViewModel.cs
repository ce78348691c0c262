/*
 * Declares the view model for choosing among several matched discs. It holds an observable list of
 * DiscInfo matches, the selection as both an object and an index, and a disc info view model. It
 * also has accept, cancel and add-own-CD commands alongside accept, cancel and submit events.
 */
using System;
using MITETOR.Utils.Client.Interface;
using System.Collections.ObjectModel;
using System.Windows.Input;
using MITETOR.MetaDataWPF.Data;

namespace MITETOR.MetaDataWPF.ViewModel.Interfaces
{
	public interface IMultiMatchViewModel : IViewModel
	{
		// Events
		event Action AcceptButtonPressed;
		event Action CancelButtonPressed;
		event Action SubmitButtonPressed;

		// Properties
		ObservableCollection<DiscInfo> MatchedDiscs
		{
			get;
		}

		IDiscInfoViewModel DiscInfo
		{
			get;
		}

		/// <summary>
		/// SelectedDisc and SelectedIndex both describe the current choice, so an implementation
		/// has to keep the two consistent.
		/// </summary>
		DiscInfo SelectedDisc
		{
			get;
			set;
		}

		int SelectedIndex
		{
			get;
			set;
		}

		// commands
		ICommand AcceptCommand
		{
			get;
		}

		ICommand CancelCommand
		{
			get;
		}

		ICommand AddOwnCDCommand
		{
			get;
		}

	}
}
