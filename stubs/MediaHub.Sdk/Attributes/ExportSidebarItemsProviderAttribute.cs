// Stand-in for the suite's host SDK (MediaHub.Sdk), which the first commit lacks.
// ExportSidebarItemsProviderAttribute: exports a class as an IItemsProvider under the contract
// name "SidebarItemsProvider", with the sidebar category it fills (e.g. "Sidebar.Playlists") and
// its place among the category's providers as export metadata ("ParentId", "Priority"; read
// through IExportSidebarItemMetadata).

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
            : base("SidebarItemsProvider", typeof(IItemsProvider))
        {
            this.ParentId = sidebarCategory;
            this.Priority = priority;
        }

        public string ParentId { get; private set; }

        public double Priority { get; private set; }
    }
}
