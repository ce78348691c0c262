/*
 * Carries detection progress: estimated time left and counts of processed and pending files.
 */
using System;

namespace Elnolin.Plugin.FaceScannerLib
{
    public class FaceDetectProgressChangedEventArgs : EventArgs
    {
        public TimeSpan RemainingTime { get; set; }

        public long DetectedFileNumber { get; set; }

        public long UndetectedFileNumber { get; set; }
    }
}
