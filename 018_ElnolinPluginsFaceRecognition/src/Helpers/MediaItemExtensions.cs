using System.Diagnostics;
using Ellemex.Framework.SmmContracts.MediaLibrary;

namespace Elnolin.Plugins.FaceRecognition.Helpers
{
    internal static class MediaItemExtensions
    {
        /// <summary>
        /// Opens the item's folder in the Windows Explorer with the item selected.
        /// </summary>
        public static void OpenInWindowsExplorer(this IMediaItem item)
        {
            if (item.Uri != null && item.Uri.IsFile)
            {
                Process.Start("explorer.exe", "/select,\"" + item.Uri.LocalPath + "\"");
            }
        }

        /// <summary>
        /// Prints the item's file with the application registered for printing it.
        /// </summary>
        public static void PrintItem(this IMediaItem item)
        {
            if (item.Uri != null && item.Uri.IsFile)
            {
                Process.Start(new ProcessStartInfo(item.Uri.LocalPath) { Verb = "print", UseShellExecute = true });
            }
        }

        public static bool IsMediaItemInLibrary(this IMediaItem item)
        {
            return item != null && item.IsInLibrary;
        }
    }
}
