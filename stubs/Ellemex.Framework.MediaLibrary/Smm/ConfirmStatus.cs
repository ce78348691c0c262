// Stand-in for the suite's media library, absent from the first commit: how a face's person was
// confirmed (the face's StateInternal).
namespace Ellemex.Framework.MediaLibrary.Smm
{
    public enum ConfirmStatus
    {
        ConfirmedByUser = 2
    }
}
