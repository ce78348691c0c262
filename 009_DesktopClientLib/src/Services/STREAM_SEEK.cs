namespace DesktopClientLib.Services
{
    /// <summary>
    /// Origins of IStream.Seek, with the values of the Win32 STREAM_SEEK enumeration.
    /// </summary>
    public enum STREAM_SEEK
    {
        SET = 0,
        CUR = 1,
        END = 2
    }
}
