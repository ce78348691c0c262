// Stand-in for the suite's media library, absent from the first commit: the access point of one
// library. Invoke runs a call on the library and returns when it is done, one caller at a time
// (the priority is the caller's hint and does not change the order here); BeginInvoke queues it on
// the library's own dispatcher thread (made on first use), in the order of the priorities.
// FaceChanged / PersonChanged tell that a save added or deleted face / person rows. The library's own
// files (its tables, thumbnails named by file Guid) live in its storage folder.
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Windows.Threading;
using Ellemex.Framework.SmmContracts;
using Ellemex.Framework.SmmContracts.MediaLibrary;
using TaskScheduler = Ellemex.Framework.SmmBasics.TaskScheduler;

namespace Ellemex.Framework.MediaLibrary
{
    public class LibraryAdapter
    {
        private readonly object sync = new object();
        private readonly MediaLibrary mediaLibrary;
        private readonly string storageFolder;
        private Dispatcher queue;

        protected internal LibraryAdapter(string storageFolder)
        {
            this.storageFolder = storageFolder;
            mediaLibrary = new MediaLibrary(this, storageFolder);
            TaskScheduler = new TaskScheduler();
        }

        public event EventHandler<MediaLibraryFilesChangedEventArgs> FilesChanged;

        public event EventHandler FileScannerSettingsChanged;

        public event EventHandler<MediaLibraryDeviceChangedEventArgs> DeviceChanged;

        public event EventHandler<FolderRenameEventArgs> FolderRenamed;

        public event EventHandler<FaceChangedEventArgs> FaceChanged;

        public event EventHandler<PersonChangedEventArgs> PersonChanged;

        public TaskScheduler TaskScheduler { get; private set; }

        public LibraryFeatures SupportedFeatures
        {
            get { return LibraryFeatures.FileScannerSettings; }
        }

        public FileScannerSettings FileScannerSettings
        {
            get { return Invoke(library => library.FileScannerSettings); }
        }

        public IEnumerable<string> AllFileStorageFolders
        {
            get { return new[] { storageFolder }; }
        }

        /// <summary>
        /// Names are stored plain unless the library escapes them.
        /// </summary>
        public static bool IsNamePlainInDatabase(LibraryFeatures features)
        {
            return (features & LibraryFeatures.NameEscaped) == 0;
        }

        public string GetThumbnailPath(string guid, ThumbnailSize size)
        {
            return Path.Combine(Path.Combine(storageFolder, size.ToString()), guid + ".jpg");
        }

        public void Invoke(Action<MediaLibrary> action)
        {
            lock (sync)
            {
                action(mediaLibrary);
            }
        }

        public void Invoke(Action<MediaLibrary> action, DispatcherPriority priority)
        {
            Invoke(action);
        }

        public void Invoke(Action action, DispatcherPriority priority)
        {
            Invoke(library => action());
        }

        public T Invoke<T>(Func<MediaLibrary, T> function)
        {
            lock (sync)
            {
                return function(mediaLibrary);
            }
        }

        public T Invoke<T>(Func<MediaLibrary, T> function, DispatcherPriority priority)
        {
            return Invoke(function);
        }

        /// <summary>
        /// Starts upgrading the library's old thumbnails with the given provider. The thumbnails of
        /// this library are always written in the current form, so there is none to upgrade.
        /// </summary>
        public void SmmThumbnailUpgrade(IGlobalThumbnailProvider thumbnailProvider)
        {
        }

        public DispatcherOperation BeginInvoke(Action<MediaLibrary> action)
        {
            return BeginInvoke(DispatcherPriority.Normal, action);
        }

        public DispatcherOperation BeginInvoke(DispatcherPriority priority, Action<MediaLibrary> action)
        {
            lock (sync)
            {
                if (queue == null)
                {
                    using (var started = new ManualResetEvent(false))
                    {
                        var thread = new Thread(() => { queue = Dispatcher.CurrentDispatcher; started.Set(); Dispatcher.Run(); });
                        thread.IsBackground = true;
                        thread.Start();
                        started.WaitOne();
                    }
                }
            }
            return queue.BeginInvoke(priority, new Action(() => Invoke(action)));
        }

        /// <summary>
        /// Closes the library: its changes are stored in its file.
        /// </summary>
        public void Close()
        {
            Invoke(library => library.Save());
        }

        internal void OnFacesSaved(bool faces, bool persons)
        {
            var faceHandler = FaceChanged;
            if (faces && faceHandler != null)
                faceHandler(this, new FaceChangedEventArgs());
            var personHandler = PersonChanged;
            if (persons && personHandler != null)
                personHandler(this, new PersonChangedEventArgs());
        }

        internal void OnFilesChanged(MediaLibrary sender, MediaLibraryFilesChangedEventArgs e)
        {
            var handler = FilesChanged;
            if (handler != null)
                handler(sender, e);
        }

        internal void OnFolderRenamed(MediaLibrary sender, FolderRenameEventArgs e)
        {
            var handler = FolderRenamed;
            if (handler != null)
                handler(sender, e);
        }

        internal void OnDeviceChanged(MediaLibrary sender, MediaLibraryDeviceChangedEventArgs e)
        {
            var handler = DeviceChanged;
            if (handler != null)
                handler(sender, e);
        }

        internal void OnFileScannerSettingsChanged(MediaLibrary sender)
        {
            var handler = FileScannerSettingsChanged;
            if (handler != null)
                handler(sender, EventArgs.Empty);
        }
    }
}
