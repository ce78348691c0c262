namespace Elnolin.Plugins.FaceRecognition.ViewModels
{
    /// <summary>
    /// Undefined is 0, the default value of an unset TagKind.
    /// </summary>
    public enum TagKind
    {
        Undefined = 0,
        Tag,
        Person
    }
}
