// Stand-in for the suite's host SDK (MediaHub.Sdk), which the first commit lacks.
// ExportViewAttribute: exports the view (a WPF element) of a view mode under the contract name of
// that view mode, so the host shows it for the view model exported under the same name. A view
// may carry several.

using System;
using System.ComponentModel.Composition;
using System.Windows;

namespace Elnolin.Sdk.Attributes
{
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = false)]
    public class ExportViewAttribute : ExportAttribute
    {
        public ExportViewAttribute(string viewMode)
            : base(viewMode, typeof(FrameworkElement))
        {
        }
    }
}
