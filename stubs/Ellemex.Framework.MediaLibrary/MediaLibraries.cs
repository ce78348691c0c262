// Stand-in for the suite's media library, absent from the first commit: the libraries of this user.
// LocalLibrary is the library of the local drives, with its files under the per-user application
// data (Ellemex/MediaLibrary); DeviceLibrary that of the connected devices.
using System;
using System.Diagnostics;
using System.IO;

namespace Ellemex.Framework.MediaLibrary
{
    public static class MediaLibraries
    {
        private static Lazy<LibraryAdapter> localLibrary = new Lazy<LibraryAdapter>(() =>
            new LibraryAdapter(Path.Combine(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Ellemex"), "MediaLibrary")));

        public static LibraryAdapter LocalLibrary
        {
            get { return localLibrary.Value; }
        }

        /// <summary>
        /// Lets a program open the local library itself: the factory runs on the first use of
        /// LocalLibrary.
        /// </summary>
        public static void SetLocalLibrary(Func<LibraryAdapter> factory)
        {
            localLibrary = new Lazy<LibraryAdapter>(factory);
        }

        private static readonly Lazy<LibraryAdapter> deviceLibrary = new Lazy<LibraryAdapter>(() =>
            new LibraryAdapter(Path.Combine(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Ellemex"), "DeviceLibrary")));

        /// <summary>
        /// The library of the files on connected devices (Ellemex/DeviceLibrary).
        /// </summary>
        public static LibraryAdapter DeviceLibrary
        {
            get { return deviceLibrary.Value; }
        }

        /// <summary>
        /// Reports a failure of the shared media services.
        /// </summary>
        public static void ProcessSmmException(Exception exception)
        {
            if (exception != null)
                Trace.TraceWarning("Shared media services: " + exception);
        }
    }
}
