/*
 * Turns file-system folder paths into the names the Windows shell displays for them. Each folder
 * path becomes an item ID list through ILCreateFromPath, and its parent IShellFolder resolves the
 * display name; the native list is freed afterwards. The lookup runs on an STA thread: the
 * caller's own if it is STA, otherwise a background STA thread created on first use and kept until
 * CloseThread. GetLocalizedFolderPath applies the lookup to every segment of a path.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Text;
using System.IO;
using System.Diagnostics.CodeAnalysis;
using System.Diagnostics;
using System.Threading;
using Ellemex.Framework.MediaLibrary.Helper;

namespace EvdaZa
{
    public static class ShellHelper
    {
        /// <summary>
        /// P/Invoke declaration for the shell function that builds an absolute item ID list from a
        /// path. It returns zero when no list can be built.
        /// </summary>
        static class NativeMethods
        {
            [DllImport("shell32.dll", EntryPoint = "ILCreateFromPathW", SetLastError = false, CharSet = CharSet.Unicode)]
            public static extern IntPtr ILCreateFromPath([In, MarshalAs(UnmanagedType.LPWStr)] string path); // PIDLIST_ABSOLUTE (ITEMIDLIST)
        }

        /// <summary>
        /// Background STA thread shared by all calls. It is null until first needed and again after
        /// CloseThread.
        /// </summary>
        static ThreadWithDispatcher staThread;


        /// <summary>
        /// A caller already on an STA thread does the lookup directly. Any other caller hands the
        /// lookup to the shared STA thread through Invoke and returns its result.
        /// </summary>
        public static string GetLocalizedFolderName(string folderPath)
        {
            if (Thread.CurrentThread.GetApartmentState() == ApartmentState.STA)
            {
                return RetrieveLocalizedFolderName(folderPath);
            }
            return STAThread.Invoke(() => RetrieveLocalizedFolderName(folderPath));
        }

        static ThreadWithDispatcher STAThread
        {
            get
            {
                if (staThread == null)
                {
                    staThread = new BackgroundThreadWithDispatcher("ShellHelper.STA_thread", ApartmentState.STA);
                }
                return staThread;
            }
        }

        /// <summary>
        /// Closes the background thread and clears the field, so a later lookup from a non-STA
        /// thread creates a new one.
        /// </summary>
        public static void CloseThread()
        {
            if (staThread != null)
            {
                staThread.Close();
                staThread = null;
            }
        }

        /// <summary>
        /// Null or empty paths throw. When no item ID list is built, the last path segment is
        /// returned instead. Trailing separators are trimmed first, so a path ending in a separator
        /// still yields its folder name rather than an empty string. The finally block frees the
        /// list with the COM task allocator after the display name has been read from it.
        /// </summary>
        static string RetrieveLocalizedFolderName(string folderPath)
        {
            IntPtr pidl = IntPtr.Zero;
            if (string.IsNullOrEmpty(folderPath))
                throw new ArgumentNullException("folderPath");

            try
            {
                pidl = NativeMethods.ILCreateFromPath(folderPath);
                if (pidl != IntPtr.Zero)
                {
                    return GetDisplayNameFromPidl(pidl);
                }
                return Path.GetFileName(folderPath.TrimEnd(Path.DirectorySeparatorChar));
            }
            finally
            {
                if (pidl != IntPtr.Zero)
                {
                    Marshal.FreeCoTaskMem(pidl);
                }
            }
        }

        /// <summary>
        /// Rebuilds the path from its root, replacing each folder segment with its display name.
        /// The first loop walks up through Parent, collecting names from the deepest folder up to
        /// the one just below the root. The second loop appends them in reverse with separators
        /// between them, so a path two levels below the root gives root, first-level name,
        /// separator, second-level name. A root path collects nothing and returns only the root.
        /// </summary>
        public static string GetLocalizedFolderPath(string folderPath)
        {
            var directoryInfo = new DirectoryInfo(folderPath);
            var result = new StringBuilder(directoryInfo.Root.FullName);
            var parts = new List<string>();
            while (directoryInfo != null && directoryInfo.FullName != directoryInfo.Root.FullName)
            {
                parts.Add(GetLocalizedFolderName(directoryInfo.FullName));
                directoryInfo = directoryInfo.Parent;
            }
            for (int index = parts.Count - 1; index >= 0; --index)
            {
                result.Append(parts[index]);
                if (index > 0)
                {
                    result.Append(Path.DirectorySeparatorChar);
                }
            }
            return result.ToString();
        }

        /// <summary>
        /// Resolves the display name of an absolute item ID list. SHBindToParent yields the parent
        /// folder's IShellFolder pointer and the last item's ID relative to it. GetDisplayNameOf
        /// then asks for the normal display name as a STRRET, and StrRetToBSTR turns that into a
        /// string. The item ID points into the caller's list, so that list must stay allocated
        /// until this method returns.
        /// </summary>
        [SuppressMessage("Microsoft.Usage", "CA1806:DoNotIgnoreMethodResults", MessageId = "EvdaZa.ShellLib.ShellApi.StrRetToBSTR(EvdaZa.ShellLib.ShellApi+STRRET@,System.IntPtr,System.String@)", Justification = "Result is of no use")]
        [SuppressMessage("Microsoft.Usage", "CA1806:DoNotIgnoreMethodResults", MessageId = "EvdaZa.ShellLib.ShellApi.SHBindToParent(System.IntPtr,System.Guid,System.IntPtr@,System.IntPtr@)", Justification = "Result is of no use")]
        [SuppressMessage("Microsoft.Usage", "CA1806:DoNotIgnoreMethodResults", MessageId = "EvdaZa.ShellLib.IShellFolder.GetDisplayNameOf(System.IntPtr,System.UInt32,EvdaZa.ShellLib.ShellApi+STRRET@)", Justification = "Result is of no use")]
        static string GetDisplayNameFromPidl(IntPtr pidl)
        {
            string result;
            ShellLib.IShellFolder folder = null;
            try
            {
                IntPtr itemID = IntPtr.Zero;
                IntPtr parentFolder;
                ShellLib.ShellApi.SHBindToParent(pidl, ShellLib.ShellGuids.IID_IShellFolder, out parentFolder, ref itemID);
                folder = (ShellLib.IShellFolder)Marshal.GetTypedObjectForIUnknown(parentFolder, typeof(ShellLib.IShellFolder));
                // The typed wrapper holds its own reference to the COM object, so the raw pointer
                // from SHBindToParent is released at once. The wrapper itself is released in the
                // finally block.
                Marshal.Release(parentFolder);
                ShellLib.ShellApi.STRRET strret;
                folder.GetDisplayNameOf(itemID, (uint)ShellLib.ShellApi.SHGNO.SHGDN_NORMAL, out strret);
                // The original list is passed along because a STRRET can hold an offset into the
                // item ID data.
                ShellLib.ShellApi.StrRetToBSTR(ref strret, pidl, out result);
            }
            catch (Exception ex)
            {
                // Only the message is traced before the exception propagates unchanged.
                Trace.TraceError(ex.Message);
                throw;
            }
            finally
            {
                if (folder != null)
                {
                    Marshal.ReleaseComObject(folder);
                }
            }
            return result;
        }
    }
}
