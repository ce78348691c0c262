using System.ComponentModel;
using System.Windows;
using System.Windows.Input;
using Ellemex.Recode.Helper.JobProcessing;

namespace Ellemex.Recode.ViewModels
{
    public abstract class ViewModelBase : DependencyObject, INotifyPropertyChanged
    {
        public ViewModelBase()
        {
        }

        /// <summary>
        /// The backing field is static, so every view model shares one job stack, created on first
        /// access.
        /// </summary>
        public RecodeJobStack JobStack
        {
            get { return _jobStack ?? (_jobStack = new RecodeJobStack()); }
        }
        /// <summary>
        /// Occurs when a property value changes.
        /// This event is needed to get to know when a datachange occured so that it could
        /// be visualized on the UI.
        /// </summary>
		public event PropertyChangedEventHandler PropertyChanged;

	    public void ReportPropertyChanged(string propertyName)
        {
            InternalReportPropertyChanged(propertyName);
            // Makes WPF re-evaluate command CanExecute, so button availability follows the changed
            // value.
            CommandManager.InvalidateRequerySuggested();
        }

        private void InternalReportPropertyChanged(string propertyName)
        {
	        // Copying the handler keeps a concurrent unsubscribe from nulling it between the check
	        // and the call.
	        var handler = PropertyChanged;
            if (handler != null) // if any event is subscribed
            {
		        handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Null throws; an empty array raises no event but still requeries commands.
        /// </summary>
        protected void ReportPropertyChanged(params string[] propertyNames)
        {
            if (propertyNames == null)
            {
                throw new System.ArgumentNullException("propertyNames");
            }

            var handler = PropertyChanged;
            if (handler != null)
            {
                // Trigger the PropertyChanged event for all relevant properties.
                foreach (string propertyName in propertyNames)
                {
		            handler(this, new PropertyChangedEventArgs(propertyName));
                }
            }

            CommandManager.InvalidateRequerySuggested();
        }

        protected void ReportAllPropertiesChanged()
        {
            var handler = PropertyChanged;
            if (handler != null)
            {
                // Trigger the PropertyChanged event for all relevant properties.
                foreach (PropertyDescriptor property in TypeDescriptor.GetProperties(this))
                {
                    handler(this, new PropertyChangedEventArgs(property.Name));
                }
            }
            CommandManager.InvalidateRequerySuggested();
        }

        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            // Dependency property changes also refresh command availability.
            base.OnPropertyChanged(e);
            CommandManager.InvalidateRequerySuggested();
        }

        private static RecodeJobStack _jobStack;
    }
}
