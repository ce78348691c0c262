// Stand-in for the suite's host SDK (MediaHub.Sdk), which the first commit lacks.
// ExportViewModeSelectorAttribute: exports an IViewModeSelector under the contract name of the
// view-mode menu it joins; its place in that menu (priority) is not kept, as no code reads it.

using System;
using System.ComponentModel.Composition;
using Elnolin.Sdk.Composition;

namespace Elnolin.Sdk.Attributes
{
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = false)]
    public class ExportViewModeSelectorAttribute : ExportAttribute
    {
        public ExportViewModeSelectorAttribute(string viewModeGroup, int priority)
            : base(viewModeGroup, typeof(IViewModeSelector))
        {
        }
    }
}
