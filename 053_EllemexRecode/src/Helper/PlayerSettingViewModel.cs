/*
 * Holds a player setting's title, command and checked state, and raises PropertyChanged only when
 * the checked state actually changes, so bound views can update.
 */
using System.ComponentModel;

namespace Ellemex.Recode.Helper
{
    public sealed class PlayerSettingViewModel : INotifyPropertyChanged
    {
        private bool _isChecked;

        public PlayerSettingViewModel ()
        {
        }

        public string Title { get; set; }
        public GenericCommand Command { get; set; }
        
        public bool IsChecked
        {
            get { return _isChecked; }
            set
            {
                // Assigning the current value again raises no event.
                if (value != _isChecked)
                {
                    _isChecked = value;
                    ReportPropertyChanged("IsChecked");
                }
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        private void ReportPropertyChanged(string propertyName)
        {
            // The event is null when nothing has subscribed.
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
