using System;
using System.Windows.Input;

namespace EvdaZa
{
	/// <summary>
	/// An ICommand whose behaviour is given by delegates. Without a CanExecuteCallback the
	/// command can always execute; without an ExecuteCallback executing does nothing.
	/// </summary>
	public class GenericCommand : ICommand
	{
		public Action<object> ExecuteCallback { get; set; }

		public Func<object, bool> CanExecuteCallback { get; set; }

		/// <summary>
		/// Raised whenever WPF requeries the commands (focus changes, input), so bound controls
		/// re-read CanExecute.
		/// </summary>
		public event EventHandler CanExecuteChanged
		{
			add { CommandManager.RequerySuggested += value; }
			remove { CommandManager.RequerySuggested -= value; }
		}

		public bool CanExecute(object parameter)
		{
			return CanExecuteCallback == null || CanExecuteCallback(parameter);
		}

		public void Execute(object parameter)
		{
			if (ExecuteCallback != null)
				ExecuteCallback(parameter);
		}
	}
}
