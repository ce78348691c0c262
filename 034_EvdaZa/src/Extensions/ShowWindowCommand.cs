/*
 * Window show commands numbered as the Win32 ShowWindow values; several names are aliases sharing
 * one number, such as Normal and ShowNormal, both 1.
 */
namespace EvdaZa.Extensions
{
    /// <summary>
    /// Enumeration containing all possible windows commands
    /// </summary>
    public enum ShowWindowCommand
    {
        Hide = 0,
        ShowNormal = 1,
        Normal = 1,
        ShowMinimized = 2,
        ShowMaximized = 3,
        Maximize = 3,
        ShowNoActivate = 4,
        Show = 5,
        Minimize = 6,
        ShowMinNoActive = 7,
        ShowNa = 8,
        Restore = 9,
        ShowDefault = 10,
        ForceMinimize = 11
    }
}
