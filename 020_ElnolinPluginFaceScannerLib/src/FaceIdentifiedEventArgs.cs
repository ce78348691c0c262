/*
 * Result of one identify comparison: the probe face, its best match if any, and the score.
 */
using System;

namespace Elnolin.Plugin.FaceScannerLib
{
    public class FaceIdentifiedEventArgs : EventArgs
    {
        public Face RecognizedFace { get; set; }

        public Face MatchedFace { get; set; }

        public double MatchedScore { get; set; }

        public bool IsForce { get; set; }
    }
}
