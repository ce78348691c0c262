using System;

namespace Elnolin.Plugins.FaceRecognition.Helpers
{
    /// <summary>
    /// A scan of the face scanner started (IsStarted) or ended.
    /// </summary>
    public class FaceScannerStateChangedEventArgs : EventArgs
    {
        public bool IsStarted { get; set; }
    }
}
