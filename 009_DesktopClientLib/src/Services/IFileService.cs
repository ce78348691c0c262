/*
 * Declares a COM-visible contract for file operations on a remote store, with the target url
 * passed to every call: browsing, upload and download, creating and deleting entries, lookups,
 * storage info and stream access.
 */
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;

namespace DesktopClientLib.Services
{
    [ComVisible(true)]
    public interface IFileService
    {
        void Browse(string url, string path, out IFileObjectList children);
        bool Upload(string url, string localFile, string devFile);
        bool Download(string url, string devFile, string localFile);
        bool CreateFile(string url, string devFile);
        bool CreateFolder(string url, string folderPath);
        bool DeleteFile(string url, string filePath);
        bool IsFileExist(string url, string filePath, out IFileObject fileInfo);
        bool GetFileInfo(string url, string filePath, out IFileObject fileInfo);
        void GetSDCardInfo(string url, out IAndroidSDCard storageInfo);
        void DestroyConnect(string url);
        void OpenStream([In]  string url, [In]  string filePath, out IStream stream);
        /// <summary>
        /// This overload returns the stream directly and takes an offset and a count, while the
        /// overload above hands back the whole-file stream through an out parameter.
        /// </summary>
        IStream OpenStream(string url, string filePath,int offset,int count);
    }
}
