// Stand-in for the suite's media library, absent from the first commit: the face recognition
// plug-in's names for the values of a face row's StateInternal, the same column and numbers as
// FaceStateInternal (the face scanner's names): Original: detected, not identified yet; Unnamed:
// identified, matching no named person; Suggested: matching a named person, to be confirmed;
// Confirmed (Done): the person's face, confirmed by the user; ExcludedSilent: taken off its person
// by the user; DeletedName: its person's name was taken away; Ignored: not to be shown as a face.
namespace Ellemex.Framework.MediaLibrary
{
    public enum FaceState
    {
        Original = FaceStateInternal.Original,
        Ignored = FaceStateInternal.CurrentlyPresent,
        DeletedName = FaceStateInternal.PreviouslyPresent,
        Unnamed = FaceStateInternal.IdentifyWaitForName,
        ExcludedSilent = FaceStateInternal.Forbidden,
        Suggested = FaceStateInternal.IdentifyWaitForConfirm,
        Confirmed = FaceStateInternal.Approved,
        Done = Confirmed,
        FaceState_UnConfirmed = Suggested,
        FaceState_Hide = ExcludedSilent
    }
}
