// Stand-in for the suite's host SDK (MediaHub.Sdk), which the first commit lacks.
// SidebarCategory: a root entry of the host's sidebar (id, title, icon pack URI, and the view
// model it opens). Every subclass is exported as SidebarCategory (InheritedExport), so a plug-in's
// category is found by the host's composition without an attribute of its own. OnClick opens the
// proxy's view mode through the host's IMainViewModel.
// A category is shown unless hidden (IsVisible); it may be shown locked (IsBlockedByLicense), carry a button, a
// context menu and child entries (CustomItems, also as Items); serial numbers activated or
// inactivated in the App Store (IAppStore, looked up once the category is made) reach
// OnAppStoreSerialNumberActivated / Inactivated.

using System;
using System.Collections;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.ComponentModel.Composition;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;

namespace Elnolin.Sdk.ViewModels
{
    [InheritedExport(typeof(SidebarCategory))]
    public abstract class SidebarCategory : INotifyPropertyChanged
    {
        private bool isVisible = true;
        private bool isBlockedByLicense;
        private bool isTipVisible;

        protected SidebarCategory(string id, string title, string icon, ViewModelProxy proxy)
        {
            Id = id;
            Title = title;
            Icon = icon;
            Proxy = proxy;
            CustomItems = new ObservableCollection<SidebarItem>();
            Dispatcher.BeginInvoke(new Action(() =>
            {
                var store = CompositionHelper.Default.Container.GetExportedValueOrDefault<IAppStore>();
                if (store != null)
                {
                    store.SerialNumberActivated += (sender, e) => OnAppStoreSerialNumberActivated(e);
                    store.SerialNumberInactivated += (sender, e) => OnAppStoreSerialNumberInactivated(e);
                }
            }));
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public Dispatcher Dispatcher { get; } = Dispatcher.CurrentDispatcher;

        public bool IsVisible
        {
            get { return isVisible; }
            set { isVisible = value; ReportPropertyChanged("IsVisible"); }
        }

        public bool IsBlockedByLicense
        {
            get { return isBlockedByLicense; }
            set { isBlockedByLicense = value; ReportPropertyChanged("IsBlockedByLicense"); }
        }

        public bool IsTipVisible
        {
            get { return isTipVisible; }
            set { isTipVisible = value; ReportPropertyChanged("IsTipVisible"); }
        }

        public ContextMenu ContextMenu { get; protected set; }

        public bool HasButton { get; protected set; }

        public ICommand ButtonCommand { get; protected set; }

        public ImageSource ButtonIcon { get; protected set; }

        public object ButtonToolTip { get; protected set; }

        public ObservableCollection<SidebarItem> CustomItems { get; private set; }

        public IList Items
        {
            get { return CustomItems; }
        }

        protected IMainViewModel MainView
        {
            get { return CompositionHelper.Default.Container.GetExportedValueOrDefault<IMainViewModel>(); }
        }

        protected virtual void OnAppStoreSerialNumberActivated(ActivationEventArgs e)
        {
        }

        protected virtual void OnAppStoreSerialNumberInactivated(ActivationEventArgs e)
        {
        }

        protected void ReportPropertyChanged(string propertyName)
        {
            var handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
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
