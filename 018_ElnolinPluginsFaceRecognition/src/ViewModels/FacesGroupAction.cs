namespace Elnolin.Plugins.FaceRecognition.ViewModels
{
    /// <summary>
    /// What happened to a face group.
    /// </summary>
    public enum FacesGroupAction
    {
        Add,
        Remove,
        Rename,
        Drop
    }
}
