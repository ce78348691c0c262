namespace Elnolin.Plugins.FaceRecognition.ViewModels
{
    /// <summary>
    /// An action the user carried out on a single face.
    /// </summary>
    public enum FaceAction
    {
        Confirmed,
        Removed,
        Canceled,
        Ignored,
        Moved
    }
}
