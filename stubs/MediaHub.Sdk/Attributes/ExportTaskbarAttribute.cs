// Stand-in for the suite's host SDK (MediaHub.Sdk), which the first commit lacks.
// ExportTaskbarAttribute: exports the taskbar (a WPF element) shown below a view mode, under the
// contract name "<view mode>.Taskbar" so that it is told apart from the view of the same mode.

using System;
using System.ComponentModel.Composition;
using System.Windows;

namespace Elnolin.Sdk.Attributes
{
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = false)]
    public class ExportTaskbarAttribute : ExportAttribute
    {
        public ExportTaskbarAttribute(string viewMode)
            : base(viewMode + ".Taskbar", typeof(FrameworkElement))
        {
        }
    }
}
