using System.IO;
using Microsoft.Win32;
using MITETOR.WebCommunity.Core.Interfaces;

namespace MITETOR.WebCommunity.Core.Model
{
    /// <summary>
    /// Length and content type of one local file; the registry gives the type registered for the
    /// extension, the framework's MIME table the rest.
    /// </summary>
    public class MediaFileInfoProvider : IMediaFileInfoProvider
    {
        private FileInfo _file;

        #region IMediaFileInfoProvider Member

        public void PointToFile(string fileName)
        {
            _file = new FileInfo(fileName);
        }

        public long Length
        {
            get { return _file != null && _file.Exists ? _file.Length : 0; }
        }

        public string GetContentTypeFromRegistry()
        {
            using (RegistryKey key = Registry.ClassesRoot.OpenSubKey(_file.Extension))
            {
                return key == null ? null : key.GetValue("Content Type") as string;
            }
        }

        public string GetMimeTypeFromCoreComponents()
        {
            return System.Web.MimeMapping.GetMimeMapping(_file.Name);
        }

        public void Reset()
        {
            _file = null;
        }

        #endregion
    }
}
