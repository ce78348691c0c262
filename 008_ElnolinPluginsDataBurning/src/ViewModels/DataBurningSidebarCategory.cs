/*
 * Defines the plugin's sidebar entry. It passes a fixed category id, the localized title, a
 * pack-URI icon and a ViewModelProxy keyed "DataBurning.Default" to SidebarCategory, then marks
 * the entry as a childless root. The same proxy key is used by the start page task and the taskbar
 * export.
 */
using Elnolin.Sdk.ViewModels;
using Elnolin.Plugins.DataBurning.Resources;

namespace Elnolin.Plugins.DataBurning.ViewModels
{
    public class DataBurningSidebarCategory : SidebarCategory
    {
        public const string CategoryId = "SidebarCategory.DataBurning";
        public const string AutomationIdString = "Sidebar.DataBurning";
        private const string IconUri = @"pack://application:,,,/MediaHub.Sdk;Component/Resources/Icons/icon_burn_16.png";

        public DataBurningSidebarCategory()
            : base(CategoryId, Strings.IDS_DATABURNINGPLUGIN_TITLE, IconUri, new ViewModelProxy("DataBurning.Default"))
        {
             IsChildlessRoot = true; 
        }

        public override string AutomationId
        {
            get { return AutomationIdString; }
        }
    }
}
