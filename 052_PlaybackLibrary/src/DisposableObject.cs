namespace PlaybackLibrary
{
    using System;
    using System.ComponentModel;
    using System.Windows.Threading;

    /// <summary>
    /// Base of the playback objects: disposable once, and reporting property changes on the
    /// dispatcher of the thread that created the object.
    /// </summary>
    public abstract class DisposableObject : IDisposable, INotifyPropertyChanged
    {
        #region Fields (2)

        private readonly Dispatcher dispatcher;

        private bool isDisposed;

        #endregion

        #region Constructors (1)

        protected DisposableObject()
        {
            dispatcher = Dispatcher.CurrentDispatcher;
        }

        #endregion

        #region Properties (1)

        /// <summary>
        /// Gets the dispatcher of the thread that created this object.
        /// </summary>
        public Dispatcher Dispatcher
        {
            get { return dispatcher; }
        }

        #endregion

        #region Events (1)

        public event PropertyChangedEventHandler PropertyChanged;

        #endregion

        #region Methods (5)

        public void Dispose()
        {
            if (isDisposed)
            {
                return;
            }
            isDisposed = true;
            Dispose(true);
        }

        protected virtual void Dispose(bool disposing)
        {
        }

        /// <summary>
        /// Raises PropertyChanged for each name, later, on this object's dispatcher, so listeners
        /// are told on the thread that owns the object whichever thread changed the value.
        /// </summary>
        protected void BeginReportPropertyChanged(params string[] propertyNames)
        {
            dispatcher.BeginInvoke(new Action(() =>
            {
                var handler = PropertyChanged;
                if (handler != null)
                {
                    foreach (var name in propertyNames)
                    {
                        handler(this, new PropertyChangedEventArgs(name));
                    }
                }
            }));
        }

        /// <summary>
        /// Runs the method on this object's dispatcher and waits for its result.
        /// </summary>
        protected object Invoke(Delegate method, params object[] args)
        {
            return dispatcher.Invoke(method, args);
        }

        /// <summary>
        /// Queues the method on this object's dispatcher.
        /// </summary>
        protected DispatcherOperation BeginInvoke(Delegate method, params object[] args)
        {
            return dispatcher.BeginInvoke(method, args);
        }

        #endregion
    }
}
