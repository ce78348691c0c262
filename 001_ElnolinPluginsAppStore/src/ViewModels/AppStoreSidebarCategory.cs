/*
 * Adds the store as a childless root entry in the sidebar, exported through ExportSidebarItem; a
 * click runs the base behavior and then opens the store's default page through an IAppStore taken
 * from the composition container.
 */
using Elnolin.Plugins.AppStore.Resources;
using Elnolin.Sdk;
using Elnolin.Sdk.Attributes;
using Elnolin.Sdk.ViewModels;

namespace Elnolin.Plugins.AppStore.ViewModels
{
    [ ExportSidebarItem ]
    public class AppStoreSidebarCategory : SidebarCategory
    {
        public const string CategoryId = "Sidebar.EllemexStore";
        const string AutomationIdString = "Sidebar.EllemexStore";

        /// <summary>
        /// The title is read once here, so it stays fixed for this instance's lifetime.
        /// </summary>
        public AppStoreSidebarCategory() : base(CategoryId, Strings.IDS_PLUGIN_APP_STORE_SIDEBAR_TITLE, @"pack://application:,,,/AppStore;Component/Resources/Icons/icon_buy_now_16.png", "AppStore.AppStoreViewModel")
        {
            HasSeparator = false;
            IsChildlessRoot = true;
        }

        public override string AutomationId
        {
            get { return AutomationIdString; }
        }

        public override void OnClick()
        {
            base.OnClick();

            var appStore = CompositionHelper.Default.Container.GetExportedValueOrDefault<IAppStore>();
            // Without an exported IAppStore the click does only the base handling.
            if (appStore != null)
            {
                appStore.NavigateTo(Ellemex.License.WebLinkId.WL_MEDIAHOME_STORE, -1, string.Empty, StoreLinkType.StoreDefaultTag);
            }
        }
    }
}
