namespace Elnolin.Plugins.FaceRecognition.ViewModels
{
    /// <summary>
    /// The kind of a tag item; the faces plug-in's tag items are persons.
    /// </summary>
    public enum TagKind
    {
        Person
    }
}
