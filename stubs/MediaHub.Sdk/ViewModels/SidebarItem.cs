// Stand-in for the suite's host SDK (MediaHub.Sdk), which the first commit lacks.
// SidebarItem: an entry of a sidebar category. ItemContext is the object it stands for; ToolTip
// and ContextMenu are shown by the sidebar and report their changes. An entry made with an icon,
// the view mode it opens and its item also has a title, a button (command, icons, tool tip) and
// a selection state; Dispatcher is that of the thread that made it (the UI thread).

using System;
using System.ComponentModel;
using System.Linq.Expressions;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;

namespace Elnolin.Sdk.ViewModels
{
    public class SidebarItem : INotifyPropertyChanged
    {
        private object toolTip;
        private ContextMenu contextMenu;

        private string sidebarTitle;
        private bool isSelected;

        public SidebarItem()
        {
        }

        public SidebarItem(string icon, string viewMode, object itemContext)
        {
            this.Icon = icon;
            this.ViewMode = viewMode;
            this.ItemContext = itemContext;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public string Icon { get; private set; }

        public string ViewMode { get; private set; }

        public Dispatcher Dispatcher { get; } = Dispatcher.CurrentDispatcher;

        public string SidebarTitle
        {
            get { return this.sidebarTitle; }
            set { this.sidebarTitle = value; this.ReportPropertyChanged("SidebarTitle"); }
        }

        public bool IsSelected
        {
            get { return this.isSelected; }
            set { this.isSelected = value; this.ReportPropertyChanged("IsSelected"); }
        }

        public bool HasSeparator { get; protected set; }

        public bool HasButton { get; protected set; }

        public ICommand ButtonCommand { get; protected set; }

        public ImageSource ButtonIcon { get; protected set; }

        public ImageSource ButtonIconDisabled { get; protected set; }

        public object ButtonToolTip { get; protected set; }

        public virtual string AutomationId
        {
            get { return this.SidebarTitle; }
        }

        public object ItemContext { get; protected set; }

        public object ToolTip
        {
            get { return this.toolTip; }
            set { this.toolTip = value; this.ReportPropertyChanged("ToolTip"); }
        }

        public ContextMenu ContextMenu
        {
            get { return this.contextMenu; }
            set { this.contextMenu = value; this.ReportPropertyChanged("ContextMenu"); }
        }

        protected void ReportPropertyChanged<T>(Expression<Func<T>> property)
        {
            this.ReportPropertyChanged(((MemberExpression)property.Body).Member.Name);
        }

        protected void ReportPropertyChanged(string propertyName)
        {
            var handler = this.PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
