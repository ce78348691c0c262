// Stand-in for the suite's host SDK (MediaHub.Sdk), which the first commit lacks.
// SidebarItem: an entry of a sidebar category. ItemContext is the object it stands for; ToolTip
// and ContextMenu are shown by the sidebar and report their changes.

using System.ComponentModel;
using System.Windows.Controls;

namespace Elnolin.Sdk.ViewModels
{
    public class SidebarItem : INotifyPropertyChanged
    {
        private object toolTip;
        private ContextMenu contextMenu;

        public event PropertyChangedEventHandler PropertyChanged;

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
