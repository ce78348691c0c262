// Stand-in for the suite's host SDK (MediaHub.Sdk), which the first commit lacks.
// SidebarCategory: a root entry of the host's sidebar (id, title, icon pack URI, and the view
// model it opens). Every subclass is exported as SidebarCategory (InheritedExport), so a plug-in's
// category is found by the host's composition without an attribute of its own. OnClick opens the
// proxy's view mode through the host's IMainViewModel.

using System.ComponentModel.Composition;

namespace Elnolin.Sdk.ViewModels
{
    [InheritedExport(typeof(SidebarCategory))]
    public abstract class SidebarCategory
    {
        protected SidebarCategory(string id, string title, string icon, ViewModelProxy proxy)
        {
            Id = id;
            Title = title;
            Icon = icon;
            Proxy = proxy;
        }

        protected SidebarCategory(string id, string title, string icon, string viewMode)
            : this(id, title, icon, new ViewModelProxy(viewMode))
        {
        }

        public string Id { get; private set; }

        public string Title { get; private set; }

        public string Icon { get; private set; }

        public ViewModelProxy Proxy { get; private set; }

        /// <summary>
        /// A root entry that shows no child items.
        /// </summary>
        public bool IsChildlessRoot { get; protected set; }

        /// <summary>
        /// A separator line is drawn above the entry.
        /// </summary>
        public bool HasSeparator { get; protected set; }

        public virtual string AutomationId
        {
            get { return Id; }
        }

        /// <summary>
        /// Called by the sidebar when the entry is clicked.
        /// </summary>
        public virtual void OnClick()
        {
            var mainViewModel = CompositionHelper.Default.Container.GetExportedValueOrDefault<IMainViewModel>();
            if (Proxy != null && mainViewModel != null)
            {
                mainViewModel.TrySelectOverview(Proxy.ViewMode);
            }
        }
    }
}
