// Stand-in for the suite's host SDK (MediaHub.Sdk), which the first commit lacks.
// MainViewModelBase: the base of the view models the host shows in its main area (exported with
// ExportViewModelAttribute). The host sets IsActive when it shows or leaves the view, which calls
// OnActivated / OnDeactivated; while the view model lives, serial numbers activated in the App
// Store (IAppStore.SerialNumberActivated, looked up on the first activation) reach
// OnAppStoreSerialNumberActivated. Dispose(bool) lets go of that store subscription.

using System;
using System.ComponentModel;
using System.Windows.Threading;
using Ellemex.Framework.MediaLibrary;

namespace Elnolin.Sdk.ViewModels
{
    public abstract class MainViewModelBase : INotifyPropertyChanged, IDisposable
    {
        private bool isActive;
        private IAppStore appStore;
        private string contentViewMode;
        private readonly Dispatcher dispatcher = Dispatcher.CurrentDispatcher;

        public event PropertyChangedEventHandler PropertyChanged;

        public virtual string Title
        {
            get { return null; }
        }

        public virtual string Subtitle
        {
            get { return null; }
        }

        /// <summary>
        /// The host's main view model (exported by the host), which switches the view shown.
        /// </summary>
        protected IMainViewModel MainView
        {
            get { return CompositionHelper.Default.Container.GetExportedValueOrDefault<IMainViewModel>(); }
        }

        public virtual bool HasTaskbarCenterButtonCutout
        {
            get { return false; }
        }

        public virtual bool HasTaskbarMenuButtonCutout
        {
            get { return false; }
        }

        public virtual bool IsBackNavigationSupported
        {
            get { return false; }
        }

        public virtual bool IsBrowsingView
        {
            get { return false; }
        }

        public virtual bool IsSidebarVisible
        {
            get { return true; }
        }

        public virtual bool CanGoBack
        {
            get { return true; }
        }

        /// <summary>
        /// The view shown inside this view model's area (a view mode name), set by whoever switches it.
        /// </summary>
        public string ContentViewMode
        {
            get { return contentViewMode; }
            set
            {
                contentViewMode = value;
                ReportPropertyChanged("ContentViewMode");
            }
        }

        /// <summary>
        /// The dispatcher of the thread that created the view model (the UI thread).
        /// </summary>
        public Dispatcher Dispatcher
        {
            get { return dispatcher; }
        }

        /// <summary>
        /// The media library the view shows; null for a view that shows none.
        /// </summary>
        protected abstract LibraryAdapter LibraryAdapter { get; }

        /// <summary>
        /// Set by the host while the view is shown.
        /// </summary>
        public bool IsActive
        {
            get { return isActive; }
            set
            {
                if (isActive == value)
                {
                    return;
                }

                isActive = value;
                if (isActive)
                {
                    if (appStore == null)
                    {
                        appStore = CompositionHelper.Default.Container.GetExportedValueOrDefault<IAppStore>();
                        if (appStore != null)
                        {
                            appStore.SerialNumberActivated += AppStore_SerialNumberActivated;
                        }
                    }

                    OnActivated();
                }
                else
                {
                    OnDeactivated();
                }

                ReportPropertyChanged("IsActive");
            }
        }

        protected virtual void OnActivated()
        {
        }

        protected virtual void OnDeactivated()
        {
        }

        protected virtual void OnAppStoreSerialNumberActivated(ActivationEventArgs e)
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

        private void AppStore_SerialNumberActivated(object sender, ActivationEventArgs e)
        {
            OnAppStoreSerialNumberActivated(e);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing && appStore != null)
            {
                appStore.SerialNumberActivated -= AppStore_SerialNumberActivated;
                appStore = null;
            }
        }
    }
}
