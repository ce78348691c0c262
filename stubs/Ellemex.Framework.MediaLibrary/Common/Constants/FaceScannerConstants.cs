// Stand-in for the suite's media library, absent from the first commit: the limits the face scanner
// keeps to when it queries the library.
namespace Ellemex.Framework.MediaLibrary.Common.Constants
{
    public static class FaceScannerConstants
    {
        /// <summary>
        /// The most photo rows one detection query takes; the rest come with the next query.
        /// </summary>
        public const int MaxQueryRecordCount = 500;
    }
}
