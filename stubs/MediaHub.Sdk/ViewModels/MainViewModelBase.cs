// Stand-in for the suite's host SDK (MediaHub.Sdk), which the first commit lacks.
// MainViewModelBase: the base of the view models the host shows in its main area (exported with
// ExportViewModelAttribute). The host sets IsActive when it shows or leaves the view, which calls
// OnActivated / OnDeactivated; while the view model lives, serial numbers activated in the App
// Store (IAppStore.SerialNumberActivated, looked up on the first activation) reach
// OnAppStoreSerialNumberActivated. Dispose(bool) lets go of that store subscription.
// The host shows a view model through Activate (with its view mode) and leaves it through
// Deactivate; ItemContext is the item the view shows (a playlist, an album ...), and every change
// reaches OnItemContextChanged. QueryStarted/QueryFinished (MainViewModelBaseExtensions) keep
// IsLoading while library queries run. Serial numbers inactivated reach
// OnAppStoreSerialNumberInactivated; once the host has loaded all plug-ins (IAppPluginsLoading,
// looked up after the view model is made) OnPluginsLoadingCompleted is called.

using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows;
using System.Windows.Input;
using Ellemex.Framework.MediaLibrary;
using Ellemex.MediaLibrary;

namespace Elnolin.Sdk.ViewModels
{
    public abstract class MainViewModelBase : ViewModelBase, IDisposable
    {
        public static readonly IList<IUIMediaItem> EmptyItemsList = new IUIMediaItem[0];

        public static readonly DependencyProperty ItemContextProperty =
            DependencyProperty.Register("ItemContext", typeof(object), typeof(MainViewModelBase),
                                        new PropertyMetadata((d, e) => ((MainViewModelBase)d).OnItemContextChanged(e.OldValue, e.NewValue)));

        private bool isActive;
        private bool isLoaded;
        private bool isLoading;
        private int runningQueries;
        private IAppStore appStore;
        private string contentViewMode;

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
        /// The item the view shows; set by whoever opens the view.
        /// </summary>
        public object ItemContext
        {
            get { return GetValue(ItemContextProperty); }
            set { SetValue(ItemContextProperty, value); }
        }

        /// <summary>
        /// The view mode this view model was last activated under.
        /// </summary>
        public string ViewMode { get; private set; }

        /// <summary>
        /// The view model shown inside this one's area; this one itself unless it hosts another.
        /// </summary>
        public virtual MainViewModelBase ContentViewModel
        {
            get { return this; }
        }

        public virtual string SearchEmptyText
        {
            get { return null; }
        }

        protected virtual string ContentType
        {
            get { return null; }
        }

        public virtual ICommand OverviewCommand
        {
            get { return null; }
        }

        /// <summary>
        /// True while a library query of this view model runs.
        /// </summary>
        public bool IsLoading
        {
            get { return isLoading; }
            protected set
            {
                if (isLoading != value)
                {
                    isLoading = value;
                    ReportPropertyChanged("IsLoading");
                }
            }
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
                            appStore.SerialNumberInactivated += AppStore_SerialNumberInactivated;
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

        /// <summary>
        /// Shows the view model under the given view mode; the first activation also loads it.
        /// </summary>
        public void Activate(string viewMode)
        {
            ViewMode = viewMode;
            if (!isLoaded)
            {
                isLoaded = true;
                OnLoaded();
            }

            IsActive = true;
        }

        public void Deactivate()
        {
            IsActive = false;
        }

        /// <summary>
        /// Runs the action on the view model's dispatcher (the UI thread).
        /// </summary>
        public void BeginInvoke(Action action)
        {
            Dispatcher.BeginInvoke(action);
        }

        protected virtual void OnLoaded()
        {
        }

        protected virtual void OnItemContextChanged(object oldValue, object newValue)
        {
        }

        protected virtual void OnQueryFinished()
        {
        }

        internal void BeginQuery()
        {
            if (Interlocked.Increment(ref runningQueries) == 1)
            {
                BeginInvoke(() => IsLoading = true);
            }
        }

        internal void EndQuery()
        {
            if (Interlocked.Decrement(ref runningQueries) == 0)
            {
                BeginInvoke(() =>
                {
                    IsLoading = false;
                    OnQueryFinished();
                });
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

        protected MainViewModelBase()
        {
            Dispatcher.BeginInvoke(new Action(() =>
            {
                var pluginsLoading = CompositionHelper.Default.Container.GetExportedValueOrDefault<IAppPluginsLoading>();
                if (pluginsLoading == null)
                {
                    return;
                }

                if (pluginsLoading.IsPluginsLoadingCompleted)
                {
                    OnPluginsLoadingCompleted();
                }
                else
                {
                    pluginsLoading.PluginsLoadingCompleted += (sender, e) => OnPluginsLoadingCompleted();
                }
            }));
        }

        protected virtual void OnPluginsLoadingCompleted()
        {
        }

        protected virtual void OnAppStoreSerialNumberInactivated(ActivationEventArgs e)
        {
        }

        private void AppStore_SerialNumberInactivated(object sender, ActivationEventArgs e)
        {
            OnAppStoreSerialNumberInactivated(e);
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
                appStore.SerialNumberInactivated -= AppStore_SerialNumberInactivated;
                appStore = null;
            }
        }
    }
}
