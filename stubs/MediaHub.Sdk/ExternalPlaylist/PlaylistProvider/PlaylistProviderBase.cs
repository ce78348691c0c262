// Stand-in for the suite's host SDK (MediaHub.Sdk), which the first commit lacks.
// PlaylistProviderBase: the running of a playlist provider that reads an outside player's files.
// Start reads the playlists on a worker thread (ReadPlaylists) and reports each as added, then the
// update as completed; Stop (and Dispose) report every playlist reported so far as removed, and a
// read still running reports no more. A file that cannot be read gives no playlists.

using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Threading;
using System.Windows.Threading;
using System.Xml;
using System.Xml.Linq;
using Elnolin.Sdk.ViewModels;

namespace Elnolin.Sdk.ExternalPlaylist.PlaylistProvider
{
    public abstract class PlaylistProviderBase : IPlaylistProvider
    {
        private readonly object sync = new object();
        private readonly List<IPlaylistViewModel> playlists = new List<IPlaylistViewModel>();
        private bool isStarted;
        private int generation;

        public event EventHandler<PlaylistChangedEventArgs> PlaylistAdded;

        public event EventHandler<PlaylistChangedEventArgs> PlaylistRemoved;

        public event EventHandler<EventArgs> PlaylistUpdateCompleted;

        /// <summary>
        /// The files are read on a worker thread, so the UI dispatcher is not needed.
        /// </summary>
        public void Initialize(Dispatcher dispatcher)
        {
        }

        /// <summary>
        /// A second Start before Stop does nothing.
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

        /// <summary>
        /// The playlists the player keeps; called on a worker thread.
        /// </summary>
        protected abstract IList<ExternalPlaylistViewModel> ReadPlaylists();

        /// <summary>
        /// Runs a read of the player's files; a file that cannot be read (missing, locked, not
        /// well-formed) gives the empty result.
        /// </summary>
        protected static T ReadOrDefault<T>(string file, Func<T> read, T empty)
        {
            try
            {
                return read();
            }
            catch (Exception ex)
            {
                if (!(ex is IOException || ex is XmlException || ex is UnauthorizedAccessException))
                    throw;
                Trace.TraceWarning("Playlist file {0} not readable: {1}", file, ex.Message);
                return empty;
            }
        }

        /// <summary>
        /// Reads a player's XML file; its DTD (a property list names one) is not fetched.
        /// </summary>
        protected static XDocument LoadDocument(string file)
        {
            var settings = new XmlReaderSettings { DtdProcessing = DtdProcessing.Ignore, XmlResolver = null };
            using (var reader = XmlReader.Create(file, settings))
                return XDocument.Load(reader);
        }

        private void ReportPlaylists(int startGeneration)
        {
            foreach (var playlist in this.ReadPlaylists())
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

        private void Raise(EventHandler<PlaylistChangedEventArgs> handler, PlaylistChangedEventArgs e)
        {
            if (handler != null)
                handler(this, e);
        }
    }
}
