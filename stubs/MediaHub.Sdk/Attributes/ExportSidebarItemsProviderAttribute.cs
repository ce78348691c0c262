// Stand-in for the suite's host SDK (MediaHub.Sdk), which the first commit lacks.
// ExportSidebarItemsProviderAttribute: exports a class as an IItemsProvider under the sidebar
// category's contract name (e.g. "Sidebar.Playlists"), with its place among the category's
// providers as export metadata ("Priority").

using System;
using System.ComponentModel.Composition;
using Elnolin.Sdk.Interfaces;

namespace Elnolin.Sdk.Attributes
{
    [MetadataAttribute]
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = false)]
    public class ExportSidebarItemsProviderAttribute : ExportAttribute
    {
        public ExportSidebarItemsProviderAttribute(string sidebarCategory, int priority)
            : base(sidebarCategory, typeof(IItemsProvider))
        {
            this.Priority = priority;
        }

        public double Priority { get; private set; }
    }
}
