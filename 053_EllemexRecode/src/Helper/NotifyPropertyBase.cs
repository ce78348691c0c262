using System.ComponentModel;

namespace Ellemex.Recode.Helper
{
    /// <summary>
    /// Base of the plain (non-dependency) objects that report their property changes.
    /// </summary>
    public abstract class NotifyPropertyBase : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string propertyName)
        {
            // Copying the handler keeps a concurrent unsubscribe from nulling it between the check
            // and the call.
            var handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
