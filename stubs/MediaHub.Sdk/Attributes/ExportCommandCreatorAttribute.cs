// Stand-in for the suite's host SDK (MediaHub.Sdk), which the first commit lacks.
// ExportCommandCreatorAttribute: exports a method that makes a command for a selection
// (Func<ISelectionProvider, ICommand>) under the given contract name; the host calls it to build
// the command of a button or menu entry.

using System;
using System.ComponentModel.Composition;
using System.Windows.Input;
using Elnolin.Sdk.ViewModels;

namespace Elnolin.Sdk.Attributes
{
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = true, Inherited = false)]
    public class ExportCommandCreatorAttribute : ExportAttribute
    {
        public ExportCommandCreatorAttribute(string contractName)
            : base(contractName, typeof(Func<ISelectionProvider, ICommand>))
        {
        }
    }
}
