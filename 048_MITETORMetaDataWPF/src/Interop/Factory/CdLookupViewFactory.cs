/*
 * Builds the CD lookup dialogs for COM callers: the edit-metadata view, the multiple-match view
 * and the no-match view. Each create method makes a new CoreFactory, takes a director and helpers
 * from it, and builds the view. It then records the view in a weak reference and copies Owner and
 * MainDispatcher onto it. The LastCreated properties return the latest view of each kind only
 * while something else still holds that view; the factory itself does not keep it alive.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Threading;
using MITETOR.MetaDataWPF.Factory;
using MITETOR.MetaDataWPF.Interface;
using MITETORMetaDataLib;
using System.Windows;

namespace MITETOR.MetaDataWPF.Interop.Factory
{
    /// <summary>
    /// This class provides factories for creation of the edit view and 
    /// mutiple match view.
    /// </summary>
    [Guid("7A51A920-5975-4bcd-AACD-B98F72FB05DB"), ClassInterface(ClassInterfaceType.None), ComVisible(true)]
    public class CdLookupViewFactory : INOSMDCdLookupViewFactory
    {
        #region Properties
        private IDirectorFactory _directorFactory;
        private ICoreFactory _coreFactory;
        // We are using dependency inversion to resolve this dependency
        // which is made at an invisible-to-code level
        public Window Owner { get; set; }
        /// <summary>
        /// Copied onto each view at creation, so changing it later does not affect views already
        /// built.
        /// </summary>
        public Dispatcher MainDispatcher { get; set; }



        /// <summary>
        /// Starts with a null target, so the getter returns null until a multiple-match view has
        /// been created.
        /// </summary>
        private WeakReference _weakMultiMatchView = new WeakReference(null);
        public INOSMDMultipleMatchView LastCreatedMultiMatchView
        {
            get
                {
                    // Null is returned once the view has been collected or if none was ever
                    // created.
                    if (_weakMultiMatchView.IsAlive)
                        return _weakMultiMatchView.Target as INOSMDMultipleMatchView;
                    else
                        return null;
                }
                // Each creation replaces the reference, so only the newest view of this kind can
                // be found.
                private set { _weakMultiMatchView = new WeakReference(value); }
        }
        private WeakReference _weakEditCdMetaDataView = new WeakReference(null);
        /// <summary>
        /// Returns the latest edit view only while it is still alive; otherwise it returns null.
        /// </summary>
        public INOSMDEditCdMetaDataView LastCreatedEditCdMetaDataView
        {
            get
            {
                if (_weakEditCdMetaDataView.IsAlive)
                    return _weakEditCdMetaDataView.Target as INOSMDEditCdMetaDataView;
                else
                    return null;
            }
            // Replaced on every CreateEditCdMetaDataView call.
            private set { _weakEditCdMetaDataView = new WeakReference(value); }
        }
        private WeakReference _weakNoCdMatchView = new WeakReference(null);
        /// <summary>
        /// Returns the latest no-match view only while it is still alive; otherwise it returns
        /// null.
        /// </summary>
        public INOSMDNoCdMatchView LastCreatedNoCdMatchView
        {
            get
            {
                if (_weakNoCdMatchView.IsAlive)
                    return _weakNoCdMatchView.Target as INOSMDNoCdMatchView;
                else
                    return null;
            }
            private set { _weakNoCdMatchView = new WeakReference(value); }
        }
        #endregion

        //INOSMDCdLookupViewFactory
        public INOSMDEditCdMetaDataView CreateEditCdMetaDataView()
        {
            // Create components
            var coreFactory = new CoreFactory();
            // Each call builds its own CoreFactory and director, so no director is shared between
            // views.
            var directorFactory = coreFactory.CreateDirectorFactory();
            var editMetaDataDirector = directorFactory.CreateEditMetaDataDirector();
            var simpleDiscInfoFactory = coreFactory.CreateSimpleDiscInfoFactory();
            var nmCoFoundationConverter = coreFactory.CreateCoFoundationConverter();

            // Create and compose object graph
            EditCdMetaDataView editCdMetaDataView = new EditCdMetaDataView(editMetaDataDirector, simpleDiscInfoFactory,
                                                                           nmCoFoundationConverter);

            // Recorded before Owner and MainDispatcher are set, so the view is findable even if a
            // later step throws.
            LastCreatedEditCdMetaDataView = editCdMetaDataView;

            // Impose presumed optionality
            editCdMetaDataView.Owner = Owner;
            // Set after construction, so the view's constructor cannot use either value.
            editCdMetaDataView.MainDispatcher = MainDispatcher;

            // Return result
            return editCdMetaDataView;
        }

        //INOSMDCdLookupViewFactory
        public INOSMDMultipleMatchView CreateMultipleMatchView()
        {
            // Create components
            var coreFactory = new CoreFactory();
            var directorFactory = coreFactory.CreateDirectorFactory();
            var multipleMatchDirector = directorFactory.CreateMultiMatchDirector();
            var simpleDiscInfoFactory = coreFactory.CreateSimpleDiscInfoFactory();
            var nmCoFoundationConverter = coreFactory.CreateCoFoundationConverter();


            // Create and compose object graph
            MultipleMatchView multipleMatchView = new MultipleMatchView(multipleMatchDirector, simpleDiscInfoFactory,
                nmCoFoundationConverter);

            // Only the newest multiple-match view is tracked; earlier ones are dropped from this
            // reference.
            LastCreatedMultiMatchView = multipleMatchView;

            // Impose presumed optionality
            multipleMatchView.Owner = Owner;
            multipleMatchView.MainDispatcher = MainDispatcher;

            // Return result
            return multipleMatchView;
         }

        //INOSMDCdLookupViewFactory
        public INOSMDNoCdMatchView CreateNoCdMatchesView()
        {
            // Create components
            var coreFactory = new CoreFactory();
            var directorFactory = coreFactory.CreateDirectorFactory();
            // The no-match view needs only its director, with no disc info factory or converter.
            var noMatchDirector = directorFactory.CreateNoMatchDirector();


            // Create and compose object graph
            NoCdMatchView noMatchView = new NoCdMatchView(noMatchDirector);

            // Tracked weakly like the other views, so the caller must hold the returned view to
            // keep it alive.
            LastCreatedNoCdMatchView = noMatchView;

            // Impose presumed optionality
            noMatchView.Owner = Owner;
            noMatchView.MainDispatcher = MainDispatcher;

            // Return result
            return noMatchView;
        }
    }
}
