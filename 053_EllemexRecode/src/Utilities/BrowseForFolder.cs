using System;
using System.Windows.Forms;

namespace Ellemex.Recode.Utilities
{
    /// <summary>
    /// The folder picker of the system.
    /// </summary>
    public class BrowseForFolder
    {
        /// <summary>
        /// Lets the user pick a folder, starting in currentPath; null when the user cancelled.
        /// </summary>
        public string SelectFolder(string caption, string currentPath, IntPtr owner)
        {
            using (var dialog = new FolderBrowserDialog { Description = caption, SelectedPath = currentPath ?? string.Empty })
            {
                return dialog.ShowDialog(new Win32Window(owner)) == DialogResult.OK ? dialog.SelectedPath : null;
            }
        }

        private sealed class Win32Window : IWin32Window
        {
            public Win32Window(IntPtr handle)
            {
                Handle = handle;
            }

            public IntPtr Handle { get; private set; }
        }
    }
}
