// Stand-in for the suite's media library, absent from the first commit: the states kept in a face
// row's StateInternal. Original: detected, not identified yet; the others: identified (Approved:
// confirmed by the user; IdentifyWaitForConfirm / IdentifyWaitForName: a match or a name still to
// be given by the user; Forbidden: excluded).
namespace Ellemex.Framework.MediaLibrary
{
    public enum FaceStateInternal
    {
        Original,
        CurrentlyPresent,
        PreviouslyPresent,
        Approved,
        Forbidden,
        IdentifyWaitForConfirm,
        IdentifyWaitForName
    }
}
