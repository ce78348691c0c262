/*
 * Defines the plugin's sidebar entry as a root without children, linked through a ViewModelProxy
 * to the same "DiscCopy.Default" key that the start page task and the taskbar use.
 */
using Elnolin.Sdk.ViewModels;
using Elnolin.Plugins.DiscCopy.Resources;

namespace Elnolin.Plugins.DiscCopy.ViewModels
{
    public class DiscCopySidebarCategory : SidebarCategory
    {
        public const string CategoryId = "SidebarCategory.DiscCopy";
        public const string AutomationIdString = "Sidebar.CopyDisc";
        private const string IconUri = "pack://application:,,,/MediaHub.Sdk;Component/Resources/Icons/icon_CopyDisc_16.png";

        public DiscCopySidebarCategory() : base(CategoryId, Strings.IDS_DISCCOPYPLUGIN_TITLE, IconUri, new ViewModelProxy("DiscCopy.Default"))
        {
            // Set after the base constructor runs, so the base sees the category as an ordinary
            // root until then.
            base.IsChildlessRoot = true;
        }

        public override string AutomationId
        {
            get { return AutomationIdString; }
        }
    }
}
