using System;
using System.ComponentModel;
using System.Linq.Expressions;
using System.Windows.Threading;
using MITETOR.Utils.Client.Interface;

namespace MITETOR.Utils.Client.Abstract
{
    /// <summary>
    /// Base of the view models: raises PropertyChanged by name or by property expression and keeps
    /// the dispatcher of the thread that built it as MainThread.
    /// </summary>
    public abstract class ViewModelBase : IViewModel
    {
        #region Properties
        private Dispatcher _mainThread;
        protected Dispatcher MainThread
        {
            get { return _mainThread; }
            set { _mainThread = value; }
        }

        private Action<string, Exception, bool> _handleError;
        public Action<string, Exception, bool> HandleError
        {
            get { return _handleError; }
            set { _handleError = value; }
        }

        private Action _doWhenClosed;
        public Action DoWhenClosed
        {
            get { return _doWhenClosed; }
            set { _doWhenClosed = value; }
        }
        #endregion

        // Default ctor
        protected ViewModelBase()
        {
            // View models are built on the UI thread, so this is the dispatcher to marshal back to.
            MainThread = Dispatcher.CurrentDispatcher;
        }

        #region INotifyPropertyChanged Members
        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
                handler(this, new PropertyChangedEventArgs(propertyName));
        }

        protected void OnPropertyChanged<T>(Expression<Func<T>> property)
        {
            OnPropertyChanged(((MemberExpression)property.Body).Member.Name);
        }
        #endregion

        #region IViewModel Members
        public virtual void ViewDidLoad()
        {
        }

        /// <summary>
        /// Runs DoWhenClosed, so whoever opened the view learns that it closed.
        /// </summary>
        public virtual void ViewDidClose()
        {
            if (DoWhenClosed != null)
                DoWhenClosed();
        }
        #endregion

        #region IDisposable Members
        public virtual void Dispose()
        {
        }
        #endregion
    }
}
