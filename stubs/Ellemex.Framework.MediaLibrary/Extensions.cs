// Stand-in for the suite's media library, absent from the first commit: where a library keeps the
// face crop images and face records (.fir) the face scanner writes: under the library's storage
// folder, in "Faces", two folder levels named by the first two characters of the face Guid
// (the layout FaceScanner.GetFaceName makes).
using System.IO;
using System.Linq;
using Ellemex.Framework.MediaLibrary;

namespace Ellemex.MediaLibrary
{
    public static class Extensions
    {
        public static string GetFaceRootFolder(this LibraryAdapter library)
        {
            return Path.Combine(library.AllFileStorageFolders.First(), "Faces");
        }

        /// <summary>
        /// The file of a face item: Faces\a\b\cdef….extension for the Guid "abcdef…".
        /// </summary>
        public static string GetFaceItemPath(this LibraryAdapter library, string guid, string extension)
        {
            string folder = Path.Combine(Path.Combine(library.GetFaceRootFolder(), guid.Substring(0, 1)), guid.Substring(1, 1));
            return Path.Combine(folder, guid.Substring(2) + "." + extension);
        }
    }
}
