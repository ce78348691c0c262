using System;

namespace Elnolin.Plugins.FaceRecognition.Helpers
{
    /// <summary>
    /// The photo a forced detection is about, and how far it got.
    /// </summary>
    public class ForceDetectingEventArgs : EventArgs
    {
        public long PhotoKey { get; set; }

        public ForceDetectingState State { get; set; }
    }
}
