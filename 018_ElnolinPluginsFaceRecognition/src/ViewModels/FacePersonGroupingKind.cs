/*
 * Marks whether the person a face belongs to has a name.
 */
namespace Elnolin.Plugins.FaceRecognition.ViewModels
{
    public enum FacePersonGroupingKind
    {
        NamedPerson,

        UnnamedPerson
    }
}
