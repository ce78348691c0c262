using System;
using Ellemex.Framework.MediaLibrary;

namespace Elnolin.Plugins.FaceRecognition.Helpers
{
    /// <summary>
    /// The person row a FaceOperations call changed, and how.
    /// </summary>
    public class PersonDataChangedEventArgs : EventArgs
    {
        public FaceDataChangedType ChangedType { get; set; }

        public Person Person { get; set; }
    }
}
