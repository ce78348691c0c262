// Stand-in for the suite's media library, absent from the first commit: the state of a library row
// (StateInternal): permanent, or deleted (its file is gone).
namespace Ellemex.Framework.MediaLibrary
{
    public enum ItemState
    {
        Permanent = 0,
        Deleted = 1
    }
}
