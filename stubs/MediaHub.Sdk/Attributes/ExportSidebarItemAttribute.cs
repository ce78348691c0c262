// Stand-in for the suite's host SDK (MediaHub.Sdk), which the first commit lacks.
// ExportSidebarItemAttribute: exports a sidebar category (SidebarCategory) to the host's sidebar.
// SidebarCategory's own InheritedExport has the same contract, and MEF keeps one export per part.

using System;
using System.ComponentModel.Composition;
using Elnolin.Sdk.ViewModels;

namespace Elnolin.Sdk.Attributes
{
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = false)]
    public class ExportSidebarItemAttribute : ExportAttribute
    {
        public ExportSidebarItemAttribute()
            : base(typeof(SidebarCategory))
        {
        }
    }
}
