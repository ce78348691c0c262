using Ellemex.Framework.MediaLibrary;

namespace Elnolin.Plugins.FaceRecognition.ViewModels
{
    /// <summary>
    /// The values of a changed face row, copied off the library thread for the UI thread.
    /// </summary>
    public class FaceChangedMetadata
    {
        public long FaceKey { get; set; }

        public long PersonKey { get; set; }

        public long FileKey { get; set; }

        public FaceState FaceKind { get; set; }

        public string FaceGuid { get; set; }

        public long MatchedFaceKey { get; set; }

        public double MatchingScore { get; set; }
    }
}
