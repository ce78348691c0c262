// Stand-in for the suite's host SDK (MediaHub.Sdk), which the first commit lacks.
// ExportViewModelAttribute: exports a main view model (MainViewModelBase) under the contract name
// of its view mode (e.g. "DiscCopy.Default"); the host's IMainViewModel.TrySelectOverview gets it
// by that name. A view model may carry several.

using System;
using System.ComponentModel.Composition;
using Elnolin.Sdk.ViewModels;

namespace Elnolin.Sdk.Attributes
{
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = false)]
    public class ExportViewModelAttribute : ExportAttribute
    {
        public ExportViewModelAttribute(string viewMode)
            : base(viewMode, typeof(MainViewModelBase))
        {
        }
    }
}
