namespace Ellemex.Framework.UXLibrary
{
    /// <summary>
    /// Win32 constants used by the window procedures.
    /// </summary>
    internal static class NativeMethods
    {
        internal const uint WM_SYSCOMMAND = 0x0112;
        internal const uint SC_CLOSE = 0xF060;
    }
}
