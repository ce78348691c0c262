using System;
using System.Collections.Generic;
using Ellemex.Framework.MediaLibrary;

namespace Elnolin.Plugins.FaceRecognition.Helpers
{
    /// <summary>
    /// The face rows a FaceOperations call changed, and how.
    /// </summary>
    public class FaceDataChangedEventArgs : EventArgs
    {
        public FaceDataChangedType ChangedType { get; set; }

        public IEnumerable<Face> Faces { get; set; }
    }
}
