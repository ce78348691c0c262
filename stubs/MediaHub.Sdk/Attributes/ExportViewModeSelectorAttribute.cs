// Stand-in for the suite's host SDK (MediaHub.Sdk), which the first commit lacks.
// ExportViewModeSelectorAttribute: exports an IViewModeSelector under the contract name of the
// view-mode menu it joins, with its place in that menu (Priority) as metadata.

using System;
using System.ComponentModel.Composition;
using Elnolin.Sdk.Composition;

namespace Elnolin.Sdk.Attributes
{
    [MetadataAttribute]
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = false)]
    public class ExportViewModeSelectorAttribute : ExportAttribute
    {
        public ExportViewModeSelectorAttribute(string viewModeGroup, int priority)
            : base(viewModeGroup, typeof(IViewModeSelector))
        {
            this.Priority = priority;
        }

        public int Priority { get; private set; }
    }
}
