// Stand-in for the suite's host SDK (MediaHub.Sdk), which the first commit lacks.
// ExportSidebarItemAttribute: marks a sidebar category the plug-in exports by itself. The host
// already finds every category through SidebarCategory's InheritedExport; a second export under
// that same contract would list the category twice (MEF does not merge a plain Export with an
// inherited one), so this one exports it under the contract name "SidebarItem" (typed
// SidebarCategory). Both exports give the same shared part instance.

using System;
using System.ComponentModel.Composition;
using Elnolin.Sdk.ViewModels;

namespace Elnolin.Sdk.Attributes
{
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = false)]
    public class ExportSidebarItemAttribute : ExportAttribute
    {
        public ExportSidebarItemAttribute()
            : base("SidebarItem", typeof(SidebarCategory))
        {
        }
    }
}
