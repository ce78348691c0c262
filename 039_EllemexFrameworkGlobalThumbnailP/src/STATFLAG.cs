namespace Ellemex.Framework.GlobalThumbnailProvider
{
    /// <summary>
    /// Flags of IStream.Stat, as in objidl.h.
    /// </summary>
    internal enum STATFLAG : int
    {
        STATFLAG_NONAME = 1,
    }
}
