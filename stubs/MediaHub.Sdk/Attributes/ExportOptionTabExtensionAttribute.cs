// Stand-in for the suite's host SDK (MediaHub.Sdk), which the first commit lacks.
// ExportOptionTabExtensionAttribute: exports an option page extension (a control implementing
// IOptionsDialog) under the contract name of the option tab it joins (e.g. "LibraryOptionTab");
// its place on the tab (priority) is not kept, as no code reads it.

using System;
using System.ComponentModel.Composition;
using Elnolin.Sdk.ViewModels;

namespace Elnolin.Sdk.Attributes
{
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = false)]
    public class ExportOptionTabExtensionAttribute : ExportAttribute
    {
        public ExportOptionTabExtensionAttribute(string optionTab, int priority)
            : base(optionTab, typeof(IOptionsDialog))
        {
        }
    }
}
