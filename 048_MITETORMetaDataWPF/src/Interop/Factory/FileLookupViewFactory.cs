using System;
using System.Runtime.InteropServices;
using System.Windows.Threading;
using MITETOR.MetaDataWPF.Factory;
using MITETOR.MetaDataWPF.Interop.Interface;
using MITETORMetaDataLib;
using System.Windows;

namespace MITETOR.MetaDataWPF.Interop.Factory
{
    /// <summary>
    /// This class provides factories for creation of the file lookup view and 
    /// edit song view.
    /// </summary>
    [Guid("14EF317C-97E0-4579-8A4B-9CE090E7EC4A"), ClassInterface(ClassInterfaceType.None), ComVisible(true)]
    public class FileLookupViewFactory : IFileLookupViewFactory, INOSMDFileLookupViewFactory
    {
        #region Properties
        // We are using dependency inversion to resolve this dependency
        // which is made at an invesible-to-code level.
        public Window Owner { get; set; }
        public Dispatcher MainDispatcher { get; set; }


        private WeakReference _weakFileLookupView = new WeakReference(null);
        public INOSMDFileLookupView2 LastCreatedFileLookupView
        {
            get
            {
                // Returns null both when nothing was created and when the view was collected.
                return (_weakFileLookupView.IsAlive) 
                    ? (_weakFileLookupView.Target as INOSMDFileLookupView2) 
                    : null;
            }
            private set { _weakFileLookupView = new WeakReference(value);}

        }
        #endregion

        //INOSMDFileLookupViewFactory
        public INOSMDFileLookupView2 CreateFileLookupView()
        {
             // Create components
            var coreFactory = new CoreFactory();
            var directorFactory = coreFactory.CreateDirectorFactory();
            var editTrackMetaDataDirector = directorFactory.CreateGetMetaDataDirector();
            var nmCoFoundationConverter = coreFactory.CreateCoFoundationConverter();
            var trackDataPropertyMapper = coreFactory.CreateTrackDataPropertyMapper();
            var trackDataFactory = coreFactory.CreateTrackDataFactory();

            // Create and compose object graph
            FileLookupView fileLookupView = new FileLookupView(editTrackMetaDataDirector, nmCoFoundationConverter, trackDataPropertyMapper, trackDataFactory);
            // Only file lookup views are tracked; CreateEditSongView records nothing.
            LastCreatedFileLookupView = fileLookupView;

            // Impose presumed optionality
            fileLookupView.Owner = Owner;
            // Owner and MainDispatcher are copied now, so set them on the factory before creating
            // views.
            fileLookupView.MainDispatcher = MainDispatcher;

            // Return result
            return fileLookupView;
         }

        //IFileLookupViewFactory
        public IEditSongView CreateEditSongView(string[] files)
        {
            // Create components
            var coreFactory = new CoreFactory();
            var directorFactory = coreFactory.CreateDirectorFactory();
            var editSongDirector = directorFactory.CreateEditSongViewDirector();

            // Create and compose object graph
            EditSongView view = new EditSongView(editSongDirector, files);

            // Impose presumed optionality
            view.Owner = Owner;
            view.MainDispatcher = MainDispatcher;

            // Return result
            return view;
        }
    }
}
