// Stand-in for the suite's host SDK (MediaHub.Sdk), which the first commit lacks.
// NullCommand: a command for features a host does not offer: it can never run.

using System;
using System.Windows.Input;

namespace Elnolin.Sdk.ViewModels
{
    public sealed class NullCommand : ICommand
    {
        private static readonly NullCommand defaultCommand = new NullCommand();

        private NullCommand()
        {
        }

        public static NullCommand Default
        {
            get { return defaultCommand; }
        }

        public event EventHandler CanExecuteChanged
        {
            add { }
            remove { }
        }

        public bool CanExecute(object parameter)
        {
            return false;
        }

        public void Execute(object parameter)
        {
        }
    }
}
