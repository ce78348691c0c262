// Stand-in for the suite's host SDK (MediaHub.Sdk), which the first commit lacks.
// ITunesPlaylistProvider: the playlists of iTunes, read from the library file that iTunes keeps
// for other programs ("iTunes Music Library.xml" or "iTunes Library.xml", a property list, in the
// iTunes folder of the user's music folder). The library itself, the master list and the built-in
// lists (music, films, podcasts …), folders and hidden lists are not reported; a smart playlist
// is an auto playlist. No file (iTunes not installed) or an unreadable one: no playlists.

using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Threading;
using System.Xml;
using System.Xml.Linq;
using Elnolin.Sdk.ViewModels;

namespace Elnolin.Sdk.ExternalPlaylist.PlaylistProvider
{
    public class ITunesPlaylistProvider : IPlaylistProvider
    {
        private static readonly string[] LibraryFileNames = { "iTunes Music Library.xml", "iTunes Library.xml" };

        private readonly object sync = new object();
        private readonly List<IPlaylistViewModel> playlists = new List<IPlaylistViewModel>();
        private bool isStarted;
        private int generation;

        public event EventHandler<PlaylistChangedEventArgs> PlaylistAdded;

        public event EventHandler<PlaylistChangedEventArgs> PlaylistRemoved;

        public event EventHandler<EventArgs> PlaylistUpdateCompleted;

        /// <summary>
        /// The library is read on a worker thread, so the UI dispatcher is not needed.
        /// </summary>
        public void Initialize(Dispatcher dispatcher)
        {
        }

        /// <summary>
        /// Reads the library on a worker thread and reports its playlists; a second Start before
        /// Stop does nothing.
        /// </summary>
        public void Start()
        {
            int startGeneration;
            lock (this.sync)
            {
                if (this.isStarted)
                    return;
                this.isStarted = true;
                startGeneration = ++this.generation;
            }

            ThreadPool.QueueUserWorkItem(state => this.ReportPlaylists(startGeneration));
        }

        /// <summary>
        /// Reports every playlist reported so far as removed; a read still running reports no more.
        /// </summary>
        public void Stop()
        {
            List<IPlaylistViewModel> removed;
            lock (this.sync)
            {
                this.isStarted = false;
                removed = new List<IPlaylistViewModel>(this.playlists);
                this.playlists.Clear();
            }

            foreach (var playlist in removed)
                Raise(this.PlaylistRemoved, new PlaylistChangedEventArgs(playlist));
        }

        public void Dispose()
        {
            this.Stop();
        }

        private void ReportPlaylists(int startGeneration)
        {
            string musicFolder = Environment.GetFolderPath(Environment.SpecialFolder.MyMusic);
            string libraryFile = LibraryFileNames.Select(name => Path.Combine(Path.Combine(musicFolder, "iTunes"), name)).FirstOrDefault(File.Exists);

            IList<ExternalPlaylistViewModel> found = new ExternalPlaylistViewModel[0];
            if (libraryFile != null)
            {
                try
                {
                    found = ReadPlaylists(libraryFile);
                }
                catch (Exception ex)
                {
                    if (!(ex is IOException || ex is XmlException || ex is UnauthorizedAccessException))
                        throw;
                    Trace.TraceWarning("iTunes library {0} not readable: {1}", libraryFile, ex.Message);
                }
            }

            foreach (var playlist in found)
            {
                lock (this.sync)
                {
                    if (!this.isStarted || this.generation != startGeneration)
                        return;
                    this.playlists.Add(playlist);
                }

                Raise(this.PlaylistAdded, new PlaylistChangedEventArgs(playlist));
            }

            var completed = this.PlaylistUpdateCompleted;
            if (completed != null)
                completed(this, EventArgs.Empty);
        }

        private static IList<ExternalPlaylistViewModel> ReadPlaylists(string libraryFile)
        {
            var settings = new XmlReaderSettings { DtdProcessing = DtdProcessing.Ignore, XmlResolver = null };
            XDocument document;
            using (var reader = XmlReader.Create(libraryFile, settings))
                document = XDocument.Load(reader);

            var result = new List<ExternalPlaylistViewModel>();
            XElement library = document.Root == null ? null : document.Root.Element("dict");
            XElement playlistArray = library == null ? null : ValueOf(library, "Playlists");
            if (playlistArray == null)
                return result;

            foreach (XElement playlist in playlistArray.Elements("dict"))
            {
                if (IsTrue(playlist, "Master") || ValueOf(playlist, "Distinguished Kind") != null
                    || IsTrue(playlist, "Folder") || IsFalse(playlist, "Visible"))
                    continue;

                XElement name = ValueOf(playlist, "Name");
                XElement items = ValueOf(playlist, "Playlist Items");
                result.Add(new ExternalPlaylistViewModel(
                    name == null ? string.Empty : name.Value,
                    ValueOf(playlist, "Smart Info") != null,
                    items == null ? 0 : items.Elements("dict").Count()));
            }

            return result;
        }

        /// <summary>
        /// The value element that follows &lt;key&gt;key&lt;/key&gt; in a property-list dict.
        /// </summary>
        private static XElement ValueOf(XElement dict, string key)
        {
            XElement keyElement = dict.Elements("key").FirstOrDefault(k => k.Value == key);
            return keyElement == null ? null : keyElement.ElementsAfterSelf().FirstOrDefault();
        }

        private static bool IsTrue(XElement dict, string key)
        {
            XElement value = ValueOf(dict, key);
            return value != null && value.Name == "true";
        }

        private static bool IsFalse(XElement dict, string key)
        {
            XElement value = ValueOf(dict, key);
            return value != null && value.Name == "false";
        }

        private void Raise(EventHandler<PlaylistChangedEventArgs> handler, PlaylistChangedEventArgs e)
        {
            if (handler != null)
                handler(this, e);
        }
    }
}
