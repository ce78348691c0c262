// Stand-in for the suite's media library, absent from the first commit: the states kept in a face
// row's StateInternal. Original: detected, not identified yet; the others: identified (Approved:
// confirmed by the user; IdentifyWaitForConfirm / IdentifyWaitForName: a match or a name still to
// be given by the user; Forbidden: excluded). Approved is 6, the value the plug-ins' queries name
// for a confirmed face (018 FacesGroupCategory, 031 FaceBrowsingViewModel: FaceStateFinalized).
namespace Ellemex.Framework.MediaLibrary
{
    public enum FaceStateInternal
    {
        Original = 0,
        CurrentlyPresent = 1,
        PreviouslyPresent = 2,
        IdentifyWaitForName = 3,
        Forbidden = 4,
        IdentifyWaitForConfirm = 5,
        Approved = 6
    }
}
