using System;

namespace Elnolin.Plugins.FaceRecognition.ViewModels
{
    /// <summary>
    /// Describes an action the user carried out on a face (the sender is its FaceItemViewModel).
    /// </summary>
    public class FaceActionEventArgs : EventArgs
    {
        public FaceAction Action { get; private set; }
    }
}
