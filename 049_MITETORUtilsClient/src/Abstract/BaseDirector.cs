/*
 * Manages the lifetime of one IWindow view for a subclass, which supplies the view model and the
 * view through CreateViewModel and CreateView. ComposeView builds the pair and shows it, either
 * modally or not, and can set a WPF owner. CloseView, HideView and ActivateView act only on a view
 * that is held and still open. Closing clears the held view, then calls PerformCleanup and then
 * the ViewDidClose callback, so the next ComposeView builds a fresh view and view model.
 */
using System;
using System.Windows;
using MITETOR.Utils.Client.Interface;


namespace MITETOR.Utils.Client.Abstract
{
    public abstract class BaseDirector<TView, TViewModel> : IViewDirector
        where TView : IWindow
    { 
        #region Properties
        private TView _view;
        protected TView View
        {
            get { return _view; }
            set { _view = value; }
        }
        #endregion
        
        // Default ctor
        public BaseDirector()
        {
        }

        #region IViewDirector Implementation
        /// <summary>
        /// Builds and shows the view only once; while an open view is held, later calls do nothing.
        /// Nothing is passed to CreateViewModel when args is null.
        /// </summary>
        protected virtual void ComposeView(bool showModal, Window owner, params object[] args)
        {
            // Only an open view blocks a rebuild; a view that is held but no longer open is
            // replaced by a new one.
            if (View != null && View.IsOpen)
                return;

            var viewModel = CreateViewModel(args);
            View = CreateView(viewModel);

            // The owner is applied only when the created view is a WPF Window; other IWindow
            // implementations are shown without an owner.
            if (owner != null && View != null)
            {
                var window = View as Window;
                if (window != null) window.Owner = owner;
            }

            // Show the view.
            if (showModal)
            {
                View.ShowDialog();
            }
            else
            {
                View.Show();
            }
        }

        protected abstract TViewModel CreateViewModel(params object[] args);
        protected abstract TView CreateView(TViewModel viewModel);
        public virtual void ComposeView(bool showModal, Window owner)
        {
            // A bare null passed for a params array becomes the args array itself, not a
            // one-element array holding null.
            this.ComposeView(showModal, owner, null);
        }

        private Action _viewDidClose;
        public Action ViewDidClose
        {
            get { return _viewDidClose; }
            set { _viewDidClose = value; }
        }
        #endregion

        #region IViewDirector Members
        public virtual void CloseView()
        {
            if (View == null)
                return;

            if (!View.IsOpen)
                return;

            View.Close();
            // The view is released before PerformCleanup and ViewDidClose run, so a ViewDidClose
            // handler that calls ComposeView gets a new view instead of returning early.
            View = default(TView);

            PerformCleanup();

            if (ViewDidClose != null)
                ViewDidClose();
        }

        public virtual void HideView()
        {
            if (View == null)
                return;

            if (!View.IsOpen)
                return;

            View.Hide();
        }

        public virtual bool ActivateView()
        {
            if (View == null)
                return false;
            if (!View.IsOpen)
                return false;
            View.Show();
            // Show runs first so a hidden view is made visible; the result of Activate is then
            // returned.
            return View.Activate();
        }
        #endregion

        #region Abstract Methods
        protected abstract void PerformCleanup();
        #endregion
    }
}
