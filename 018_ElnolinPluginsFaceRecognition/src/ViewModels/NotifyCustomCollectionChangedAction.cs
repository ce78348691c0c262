namespace Elnolin.Plugins.FaceRecognition.ViewModels
{
    /// <summary>
    /// How a FaceItemCollection changed.
    /// </summary>
    public enum NotifyCustomCollectionChangedAction
    {
        Add,
        Remove
    }
}
