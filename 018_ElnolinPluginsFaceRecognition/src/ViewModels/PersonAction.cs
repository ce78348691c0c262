namespace Elnolin.Plugins.FaceRecognition.ViewModels
{
    /// <summary>
    /// An action the user carried out on a person.
    /// </summary>
    public enum PersonAction
    {
        Rename
    }
}
