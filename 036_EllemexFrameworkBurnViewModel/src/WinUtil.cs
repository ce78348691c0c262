using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows;
using System.Windows.Media.Imaging;

namespace Ellemex.Framework.Burn.ViewModel
{
    /// <summary>
    /// Native declarations for the shell icon lookup; the flags are ORed into uFlags.
    /// </summary>
    internal class Win32
    {
        // SHGetFileInfo flags
        public const uint SHGFI_ICON = (uint)0x000000100;
        public const uint SHGFI_LARGEICON = (uint)0x000000000; // large icon 
        public const uint SHGFI_SMALLICON = (uint)0x000000001; // small icon

        [System.Runtime.InteropServices.DllImport("shell32.dll")]
        public static extern IntPtr SHGetFileInfo(string pszPath,
            uint dwFileAttributes,
            ref SHFILEINFO psfi,
            uint cbSizeFileInfo,
            uint uFlags);
    }

    /// <summary>
    /// Loads icons for nodes on one shared background worker and sets them on each node's own
    /// dispatcher thread.
    /// </summary>
    public class IconManager
    {
        private static BackgroundWorker _worker = null;
        private static object _WorkerLock = new Object();

        private static HashSet<VXSNode> _items = new HashSet<VXSNode>();
        /// <summary>
        /// Milliseconds the worker sleeps when the queue is empty, so an idle worker polls rather
        /// than spins.
        /// </summary>
        private const int MicrowaitTime = 10;

        private static string _AFolder;
        /// <summary>
        /// Resolved once and cached with a trailing backslash; if neither variable is set the
        /// cached result is a lone backslash.
        /// </summary>
        private static string GetAFolder()
        {
            if (string.IsNullOrEmpty(_AFolder))
            {
                _AFolder = Environment.GetEnvironmentVariable("windir");
                if (string.IsNullOrEmpty(_AFolder))
                    _AFolder = Environment.GetEnvironmentVariable("SystemRoot");

                _AFolder += "\\";
            }

            return _AFolder;
        }

        private static Icon GetIcon(VXSNode item)
        {
            var path = item.SourcePath;

            if (item is VXSFolderNode)
            {
                // Every folder node gets the same cached icon, taken from the Windows folder, so
                // the shell is asked only once.
                if (_FolderIcon == null)
                {
                    path = GetAFolder();
                    var temp = new SHFILEINFO();
                    IntPtr icon = Win32.SHGetFileInfo(path, 0, ref temp, (uint)System.Runtime.InteropServices.Marshal.SizeOf(temp), Win32.SHGFI_ICON | Win32.SHGFI_SMALLICON);
                    _FolderIcon = Icon.FromHandle(temp.hIcon);
                }
                return _FolderIcon;
            }
            else
            {
                try
                {
                    if (String.IsNullOrEmpty(path))
                        throw new ArgumentException("file path cannot be null or empty");
                    
                    // Any error getting the icon is swallowed, returning null, so the worker keeps
                    // running.
                    return Icon.ExtractAssociatedIcon(path);
                }
                catch (Exception)
                { }
            }

            return null;
        }

        private static Icon _FolderIcon;

        /// <summary>
        /// Calculates icons for queued items.
        /// Calls item.Dispatcher.BeginInvoke(...) to ensure that Icon is
        /// set in the correct dispatcher thread.
        /// </summary>
        private static void DoWork(object sender, DoWorkEventArgs e)
        {
            // The worker loops until cancelled; nothing shown cancels it, so once started it keeps
            // polling for the life of the process.
            while (!_worker.CancellationPending)
            {
                VXSNode item = null;
                lock (_items)
                {
                    if (_items.Count > 0)
                    {
                        // The set is unordered, so items are not handled in the order they were
                        // queued; a node queued twice before being taken is handled once.
                        item = _items.First();
                        if (item == null)
                            throw new NullReferenceException("DoWork encountered a null Item");
                        _items.Remove(item);
                    }
                }
                if (item == null)
                {
                    System.Threading.Thread.Sleep(MicrowaitTime);
                }
                else
                {
                    Icon icon = GetIcon(item);
                    // The icon must be set on the node's dispatcher thread; a null icon leaves the
                    // node without one.
                    item.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        if (icon == null)
                            return;
                        // The icon is disposed once the bitmap has been made from it, except the
                        // shared folder icon, which later folder nodes still use.
                        using (icon == _FolderIcon ? null : icon)
                        {
                            item.Icon = System.Windows.Interop.Imaging.CreateBitmapSourceFromHIcon(
                                icon.Handle,
                                System.Windows.Int32Rect.Empty,
                                BitmapSizeOptions.FromWidthAndHeight(16, 16));
                        }
                    }));
                }
            }
        }

        /// <summary>
        /// Source for icon image, used externally, access to this
        /// method must be externally protected to limit to single-
        /// thread access. Begins calculation thread if necessary.
        /// </summary>
        public static void ItemNeedsImage(VXSNode item)
        {
            if (item == null)
                throw new NullReferenceException("item cannot be null");
            // Nodes that already have an icon are not queued.
            if (item.Icon != null)
                return;
            // The lock makes sure only one worker is ever created, even with concurrent first
            // calls.
            lock (_WorkerLock)
            {
                if (_worker == null)
                {
                    _worker = new BackgroundWorker();
                    _worker.DoWork += DoWork;
                    _worker.RunWorkerAsync();
                }
            }
            lock (_items)
            {
                _items.Add(item);
            }
        }

        /// <summary>
        /// Dummy method to remove this item from any calculation queue,
        /// after icon is filled in single-threaded dispatcher, calling
        /// this function might result in multi-thread-access to 
        /// _items.
        /// </summary>
        /// <param name="item"></param>
        public static void ItemDoesntNeedImage(VXSNode item)
        {
            if (item == null)
                throw new NullReferenceException("item cannot be null");
            // Only reads the icon; the node stays in the queue if it is there.
            var icon = item.Icon;
        }
    }
}
