namespace Elnolin.StartPage.Controls
{
    using System;

    /// <summary>
    /// The uFlags of user32 SetWindowPos (the values of winuser.h).
    /// </summary>
    [Flags]
    internal enum SetWindowPosFlags : uint
    {
        SWP_NOZORDER = 0x0004,
        SWP_NOACTIVATE = 0x0010,
        SWP_ASYNCWINDOWPOS = 0x4000,
    }
}
