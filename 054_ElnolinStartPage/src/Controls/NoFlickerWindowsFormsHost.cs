/*
 * Hosts Windows Forms content in WPF. When the host window moves, it replaces the base
 * repositioning with a single SetWindowPos call on the child window.
 */
namespace Elnolin.StartPage.Controls
{
    using System.Windows;
    using System.Windows.Forms.Integration;

    /// <summary>
    /// Modified WindowsFormsHost eleminating ugly flimmering on maximizing window.
    /// </summary>
    public class NoFlickerWindowsFormsHost : WindowsFormsHost
    {
        protected override void OnWindowPositionChanged(Rect rcBoundingBox)
        {
            // Before the host has a window handle there is nothing to move, so the call is
            // skipped.
            if (Handle != System.IntPtr.Zero)
            {
                // Bounds are truncated to int. The flags keep activation and z-order unchanged,
                // and the call returns without waiting for the window's thread.
                NativeMethods.SetWindowPos(Handle, System.IntPtr.Zero, (int)rcBoundingBox.X, (int)rcBoundingBox.Y,
                    (int)rcBoundingBox.Width, (int)rcBoundingBox.Height,
                    SetWindowPosFlags.SWP_NOACTIVATE | SetWindowPosFlags.SWP_ASYNCWINDOWPOS
                    | SetWindowPosFlags.SWP_NOZORDER);
            }
        }
    }
}
