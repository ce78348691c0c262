/*
 * Holds one player rendering mode and a flag marking whether it is the current one. Only the flag
 * raises change notification, so bound views refresh when the current mode switches.
 */
using System.ComponentModel;

namespace Ellemex.Recode.Helper
{
    public sealed class RenderingModeViewModel : INotifyPropertyChanged
    {
        /// <summary>
        /// No notification is raised here, so changing the mode after binding does not refresh the
        /// view.
        /// </summary>
        public PlayerRenderingMode RenderingMode { get; set; }

        private bool isCurrent;
        public bool IsCurrent
        {
            get { return isCurrent; }
            set
            {
                // Comparing first means setting the same value again raises no event.
                if (value != this.isCurrent)
                {
                    this.isCurrent = value;
                    this.ReportPropertyChanged("IsCurrent");
                }
            }
        }

        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;

        private void ReportPropertyChanged(string propertyName)
        {
            if (null != this.PropertyChanged)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        #endregion
    }
}
