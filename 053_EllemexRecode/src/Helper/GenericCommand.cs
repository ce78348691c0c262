using System;

namespace Ellemex.Recode.Helper
{
    /// <summary>
    /// A RelayCommand given by an execute and a can-execute delegate; a null can-execute delegate means
    /// it can always run.
    /// </summary>
    public class GenericCommand : RelayCommand
    {
        public GenericCommand(Action<object> execute, Predicate<object> canExecute = null)
            : base(execute, canExecute)
        {
        }
    }
}
