using System.Windows;
using System.Diagnostics.CodeAnalysis;
using Ellemex.Recode.CommonContracts;

namespace Ellemex.Recode.Helper
{
    /// <summary>
    /// Provides strong type for the WeakEventManager class for the type T.
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public class ImportProgressChangeWeakEventManager<T> : WeakEventManager where T : class
    {
        #region public methods

        /// <summary>
        /// Adds the handler for the specified event for the specified source.
        /// If the source has already been added, the message manager makes
        /// no changes to source.
        /// </summary>
        /// <param name="source">The source for which to add the handler.</param>
        /// <param name="listener">The listener to add for the specified event.</param>
        [SuppressMessage("Microsoft.Design", "CA1000:DoNotDeclareStaticMembersOnGenericTypes", Justification = "This is defined by Microsoft design")]
        public static void AddListener(T source, IWeakEventListener listener)
        {
            // Listeners are held weakly through the shared manager instance, so a subscribed view
            // model does not keep its listener alive.
            CurrentManager.ProtectedAddListener(source, listener);
        }

        /// <summary>
        /// Removes the handler for the specified event for the specified source.
        /// If the source has not been added, the message manager makes
        /// no changes to source.
        /// </summary>
        /// <param name="source">The source for which to remove the handler.</param>
        /// <param name="listener">The listener to remove for the specified event.</param>
        [SuppressMessage("Microsoft.Design", "CA1000:DoNotDeclareStaticMembersOnGenericTypes", Justification = "This is defined by Microsoft design")]
        public static void RemoveListener(T source, IWeakEventListener listener)
        {
            CurrentManager.ProtectedRemoveListener(source, listener);
        }
        #endregion

        #region WeakEventManager Methods

        /// <summary>
        /// Adds the listener for the message on the specified source type.
        /// </summary>
        /// <param name="source">The source type to listen for messages.</param>
        protected override void StartListening(object source)
        {
            // The source must be both a T and an IImportProgressChange; any other source throws,
            // so AddListener must only be called with sources that raise ImportProgressChange.
            var typedSource = source as T;

            if (typedSource != null)
            {
                var importProgressChange = typedSource as IImportProgressChange;

                if (importProgressChange != null)
                {
                    importProgressChange.ImportProgressChange += OnProgressChanged;
                    return;
                }
            }
            throw new System.NotImplementedException();
        }

        /// <summary>
        /// Removes the listener for the type. No longer is the listener
        /// interested in messages on the specified source type.
        /// </summary>
        /// <param name="source">The source type to remove the handler for.</param>
        protected override void StopListening(object source)
        {
            // Mirrors StartListening: a source that does not implement IImportProgressChange
            // throws on removal as well.
            var typedSource = source as T;

            if (typedSource != null)
            {
                var importProgressChange = typedSource as IImportProgressChange;

                if (importProgressChange != null)
                {
                    importProgressChange.ImportProgressChange -= OnProgressChanged;
                    return;
                }
            }
            throw new System.NotImplementedException();
        }

        /// <summary>
        /// Delivers the event to the listeners if the data context is of the
        /// specified type.
        /// </summary>
        /// <param name="sender">The sender (object) of the message.</param>
        /// <param name="e">The EventArgs that indicates the message type.</param>
        void OnProgressChanged(object sender, EventArgsProgress e)
        {
            // DeliverEvent hands the event to every weakly held listener registered for this
            // sender.
            DeliverEvent(sender, e);
        }

        /// <summary>
        /// Gets the current manager.
        /// </summary>
        /// <value>The current manager.</value>
        static ImportProgressChangeWeakEventManager<T> CurrentManager
        {
            get
            {
                // There is one manager per closed generic type, created lazily and registered with
                // WPF on first use.
                System.Type managerType = typeof(ImportProgressChangeWeakEventManager<T>);
                ImportProgressChangeWeakEventManager<T> manager = GetCurrentManager(managerType) as ImportProgressChangeWeakEventManager<T>;

                if (manager == null)
                {
                    manager = new ImportProgressChangeWeakEventManager<T>();
                    SetCurrentManager(managerType, manager);
                }
                return manager;
            }
        }
        #endregion
    }
}
