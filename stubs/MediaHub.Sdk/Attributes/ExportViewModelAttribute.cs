// Stand-in for the suite's host SDK (MediaHub.Sdk), which the first commit lacks.
// ExportViewModelAttribute: exports a view model (ViewModelBase: a MainViewModelBase, or a page
// model such as the library options) under the contract name of its view mode (e.g.
// "DiscCopy.Default"); the host's IMainViewModel.TrySelectOverview and Locator get it by that name.
// A view model may carry several.

using System;
using System.ComponentModel.Composition;
using Elnolin.Sdk.ViewModels;

namespace Elnolin.Sdk.Attributes
{
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = false)]
    public class ExportViewModelAttribute : ExportAttribute
    {
        public ExportViewModelAttribute(string viewMode)
            : base(viewMode, typeof(ViewModelBase))
        {
        }
    }
}
