/*
 * Two grouping kinds for persons: those named and those unnamed.
 */
namespace MiniHub.Helper
{
    public enum FacePersonGroupingKind
    {
        NamedPerson,

        UnnamedPerson
    }
}
