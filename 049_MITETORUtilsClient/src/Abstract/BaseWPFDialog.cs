/*
 * Wraps a view director so that Show, ShowDialog, Hide, Activate and Close run on a chosen
 * dispatcher. That dispatcher is MainDispatcher if one is set, otherwise the dispatcher of the
 * thread that built the dialog. Each call queues its work with BeginInvoke and then, by default,
 * waits by pushing a nested DispatcherFrame until the queued action clears it. Hide and Close call
 * the director under objDirectorLock. Subclasses decide what showing means through DoShowDialog.
 */
using System;
using System.Windows.Threading;
using System.Windows;
using MITETOR.Utils.Client.Interface;

namespace MITETOR.Utils.Client.Abstract
{
    public abstract class BaseWPFDialog<TDirector> : IWPFDialog
        where TDirector : IViewDirector
    {        
        #region Properties
        private TDirector _director;
        protected TDirector Director
        {
            get { return _director; }
            set { _director = value; }
        }

        private Dispatcher _constructionDispatcher;
        protected Dispatcher ConstructionDispatcher
        {
            get { return _constructionDispatcher; }
            set { _constructionDispatcher = value; }
        }
        #endregion
        
        // Default ctor
        public BaseWPFDialog(TDirector director)
        {
           Director = director;
           // Captures the dispatcher of the constructing thread; it is the fallback target
           // whenever MainDispatcher is null.
           ConstructionDispatcher = Dispatcher.CurrentDispatcher;
        }
        
        #region IWpfDialog Members
        private Window _owner = null;
        public virtual Window Owner
        {
            get { return _owner; }
            set
            {
                _owner = value;
            }
        }
        
        private Dispatcher _mainDispatcher;
        public virtual Dispatcher MainDispatcher
        {
            get { return _mainDispatcher; }
            set { _mainDispatcher = value; }
        }
        
        public virtual void Hide()
        {
            if (Director == null)
                return;

            // Director is tested again inside the lock because it is a settable property and may
            // change between the outer test and the time the dispatched action runs.
            PerformInMainThread(() =>
            {
              lock (objDirectorLock)  
              {
                if (Director != null) Director.HideView();
              }
            }, true);
        }

        // Brings the WPF window to the top of the screen. 
        // 
        // In theory this is very simple - just call Activate. However this seems to be broken! The problem:
        // http://social.msdn.microsoft.com/Forums/hr-HR/wpf/thread/683793e2-f506-4e8e-8c4a-6041f4754c72
        public virtual bool Activate()
        {
            if (Director == null)
            {
                return false;
            }

            else
            {
                // Storing this here doesn't quite make sense, but it allows compatibility with the legacy code.
                // In essence, this allows us to continue to return false from ActivateApplication when no view is active.
                bool wasActivated = true; 
                // The flag starts as true and is overwritten only when the queued action runs, so
                // false is returned only when ActivateView itself reports false.
                PerformInMainThread(delegate()
                {
                    wasActivated = Director.ActivateView();
                }, true);
                return wasActivated;
            }
        }

        public virtual void Close()
        {
            if (Director == null)
                return;

            PerformInMainThread(() =>
            {
                lock (objDirectorLock)
                {
                    if (Director != null) Director.CloseView();
                }
            }, true);
        }

        public virtual void Show()
        {
            // Modal and modeless showing share DoShowDialog and differ only in the flag passed to
            // it.
            PerformInMainThread(() => { DoShowDialog(false); }, true);
        }

        public virtual void ShowDialog()
        {
            PerformInMainThread(() => { DoShowDialog(true); }, true);
        }

        protected abstract void DoShowDialog(bool isModal);
        #endregion

        #region Threading Support
        protected object objDirectorLock = new object();

        /// <summary>
        /// Example: with MainDispatcher unset, the action goes to the ConstructionDispatcher
        /// captured in the constructor.
        /// </summary>
        protected virtual void PerformInMainThread(Action actionToPerform, bool waitForAction = true)
        {
            Dispatcher activeDispatcher = null;
            if (MainDispatcher != null)
                activeDispatcher = MainDispatcher;
            else
                activeDispatcher = ConstructionDispatcher;

            var frame = new DispatcherFrame();

            Action action = () =>
            {
                if (actionToPerform != null)
                    actionToPerform();

                // Setting Continue to false ends the nested frame pushed below, which releases the
                // waiting caller.
                frame.Continue = false;
            };

            // BeginInvoke only queues the action at Normal priority and returns at once; the wait
            // comes from the frame.
            activeDispatcher.BeginInvoke(DispatcherPriority.Normal, action);

            // When waitForAction is false, no frame is pushed and the method returns before the
            // action has run.
            if (waitForAction)
                Dispatcher.PushFrame(frame);
        }

        /// <summary>
        /// Same wait mechanism as PerformInMainThread, but it always targets ConstructionDispatcher
        /// and ignores MainDispatcher.
        /// </summary>
        protected virtual void PerformInConstructionThread(Action actionToPerform, bool waitForAction = true)
        {
            var frame = new DispatcherFrame();

            Action action = () =>
            {
                if (actionToPerform != null)
                    actionToPerform();

                frame.Continue = false;
            };

            ConstructionDispatcher.BeginInvoke(DispatcherPriority.Normal, action);

            if (waitForAction)
                Dispatcher.PushFrame(frame);
        }

        #endregion
    }
}
