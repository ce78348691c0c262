/*
 * Lists video entries found in the browser cache, fills in their metadata and thumbnails in the
 * background, and copies the entries the user selects into a temporary folder. ReloadCache stops
 * any earlier background work, reads and filters the cache, and replaces CacheEntries with the new
 * entries. It then hands the same array to a ThreadRunner, whose two threads update those objects
 * while they are shown. SaveSelectedFiles later reads the selected, initialized entries from
 * CacheEntries and fills SelectedFiles with the paths of the copies.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Windows.Input;

using Ellemex.Recode.Utilities.BrowserCacheReader;
using Ellemex.Recode.Helper;

namespace Ellemex.Recode.ViewModels
{
    public class ThreadRunner
    {
        /// <summary>
        /// Starts two threads at once over the same array: one calls GetMetadata on each entry in
        /// order, the other GetThumbnail. Both check the stop flag only after finishing an entry,
        /// so Stop lets the current entry complete.
        /// </summary>
        public ThreadRunner(BrowserCacheVideoFile[] cacheEntries)
        {
            Thread workerGetMetadata = new Thread(new ThreadStart(() =>
            {
                foreach (var entry in cacheEntries)
                {
                    entry.GetMetadata();
                    if (_stopTheThreads) break;
                }
            }));
            workerGetMetadata.Start();
            
            Thread workerGetThumbnail = new Thread(new ThreadStart(() =>
            {
                foreach (var entry in cacheEntries)
                {
                    entry.GetThumbnail();
                    if (_stopTheThreads) break;
                }
            }));
            workerGetThumbnail.Start();
        }

        bool _stopTheThreads = false;

        public void Stop() { _stopTheThreads = true; }
    }


	public class ImportOnlineMediaVM : ViewModelBase
	{
        public List<string> SelectedFiles
        {
            get; private set;
        }

        private BrowserCacheReader _cacheReader = new BrowserCacheReader();
        private ObservableCollection<BrowserCacheVideoFile> _cacheEntries = new ObservableCollection<BrowserCacheVideoFile>();
        private ThreadRunner _threadRunner = null;
        public ImportOnlineMediaVM()
        {
            SelectedFiles = new List<string>();

            CacheEntries = new ObservableCollection<BrowserCacheVideoFile>();


        }

        public ObservableCollection<BrowserCacheVideoFile> CacheEntries
        {
            get { return _cacheEntries; }
            private set
            {
                _cacheEntries = value;
                ReportPropertyChanged("CacheEntries");
            }
        }

        /// <summary>
        /// Signals the runner and drops it without waiting, so its threads may still be finishing
        /// an entry when a new runner starts.
        /// </summary>
        public void StopThreads()
        {
            if (_threadRunner != null)
                _threadRunner.Stop(); 
            _threadRunner = null;
        }

        public void ReloadCache()
        {
            System.Windows.Input.Mouse.OverrideCursor = System.Windows.Input.Cursors.Wait;

            StopThreads();

            // Entries are kept when their content type contains video/mp4, video/flv, video/x-flv
            // or application/octet-stream. Null or invalid entries are dropped before each is
            // wrapped in a BrowserCacheVideoFile.
            BrowserCacheVideoFile[] cacheEntries = _cacheReader.GetCacheEntries(
                       o =>
                       {
                           return (o.Contains("video/mp4") || o.Contains("video/flv") || o.Contains("video/x-flv") || o.Contains("application/octet-stream"));
                       }
                   ).Where(a => a != null && a.IsValid).Select(a => new BrowserCacheVideoFile(a)).ToArray();

            // A new collection is assigned rather than refilled, so the setter's change
            // notification tells bindings to switch to it.
            CacheEntries = new ObservableCollection<BrowserCacheVideoFile>(cacheEntries);

            _threadRunner = new ThreadRunner(cacheEntries);

            System.Windows.Input.Mouse.OverrideCursor = System.Windows.Input.Cursors.Arrow;
        }

        public ICommand RefreshCommand
        {
            get 
            {
                // A new command is built on every read of this property.
                return new RelayCommand(a =>
                {
                    ReloadCache();
                });
            }
        }


        public void SaveSelectedFiles()
        {
            SelectedFiles.Clear();

            // Any exception ends the method without being reported, leaving SelectedFiles with the
            // copies made before it.
            try
            {
                string tempfolder = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "RecodeTempMedia");
                if (!System.IO.Directory.Exists(tempfolder))
                {
                    System.IO.Directory.CreateDirectory(tempfolder);
                }

                string tempfilename = System.IO.Path.Combine(tempfolder, "OnlineMedia");
                string extension;

                // Only entries that are both selected and initialized are copied. SelectedFiles
                // was cleared first, so it ends up holding just this call's successful copies.
                var selectedfiles = CacheEntries.Where(a => a.IsSelected && a.IsInitialized);
                foreach (var onlinemedia in selectedfiles)
                {
                    // The first match wins, in the order flv, mp4, webm: video/x-flv gives .flv,
                    // and application/octet-stream matches none of them and gives .avi.
                    if (onlinemedia.ContentType.Contains("flv")) extension = ".flv";
                    else if (onlinemedia.ContentType.Contains("mp4")) extension = ".mp4";
                    else if (onlinemedia.ContentType.Contains("webm")) extension = ".webm";
                    else extension = ".avi"; // default

                    string newfilename;
                    // Each copy is named from OnlineMedia plus the extension through
                    // DefaultPaths.GetUniqueFilePath. The path is added only when a name was found
                    // and CopyTo reports success.
                    if (DefaultPaths.GetUniqueFilePath(tempfilename + extension, out newfilename, 200))
                    {
                        if (onlinemedia.CopyTo(newfilename))
                            SelectedFiles.Add(newfilename);
                    }
                }
            }
            catch (System.Exception )
            {
            }
        }

	}
}
