namespace Ellemex.Framework.GlobalThumbnailProvider
{
    /// <summary>
    /// Access modes of a COM storage or stream (grfMode of STATSTG), as in objbase.h.
    /// </summary>
    internal enum STGM : int
    {
        STGM_READ = 0x00000000,
        STGM_WRITE = 0x00000001,
        STGM_READWRITE = 0x00000002,
    }
}
