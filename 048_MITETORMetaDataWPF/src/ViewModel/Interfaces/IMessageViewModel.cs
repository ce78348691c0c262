using System;
using System.Windows;
using System.Windows.Input;

namespace MITETOR.MetaDataWPF.ViewModel.Interfaces
{
	/// <summary>
	/// Backs the message dialog; which buttons show depends on whether a Yes/No answer is asked
	/// for.
	/// </summary>
	public interface IMessageViewModel
	{
		// Events
		event Action YesButtonPressed;

		// Properties
		/// <summary>
		/// Gets the message string to display.
		/// </summary>
		/// <value>The message.</value>
		string Message { get; }

		/// <summary>
		/// Gets the title.
		/// </summary>
		/// <value>The title.</value>
		string Title { get;  }
		
		/// <summary>
		/// Gets or sets the progress bar visibility.
		/// </summary>
		/// <value>The progress bar visibility.</value>
		Visibility ProgressBarVisibility { get; set; }

		/// <summary>
		/// Gets or sets the no button visibility.
		/// </summary>
		/// <value>The no button visibility.</value>
		Visibility NoButtonVisibility { get; set; }
		
		/// <summary>
		/// Gets or sets the yes button visibility.
		/// </summary>
		/// <value>The yes button visibility.</value>
		Visibility YesButtonVisibility { get; set; }

		/// <summary>
		/// Gets or sets the ok button visibility.
		/// </summary>
		/// <value>The ok button visibility.</value>
		Visibility OkButtonVisibility { get; set; }

		// Commands
		/// <summary>
		/// Gets the ok command.
		/// </summary>
		/// <value>The ok command.</value>
		ICommand OkCommand { get; }

		/// <summary>
		/// Gets the yes command.
		/// </summary>
		/// <value>The yes command.</value>
		ICommand YesCommand { get; }

		/// <summary>
		/// Gets the no command.
		/// </summary>
		/// <value>The no command.</value>
		ICommand NoCommand { get; }
	}
}
