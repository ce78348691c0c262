using System;
using System.Windows;
using System.Windows.Interop;

namespace EvdaZa.Extensions
{
  public static class WindowExtensions
  {
    /// <summary>
    /// The window's native handle; IntPtr.Zero for null or a window not yet shown.
    /// </summary>
    public static IntPtr GetHandle(this Window window)
    {
      return window == null ? IntPtr.Zero : new WindowInteropHelper(window).Handle;
    }

    public static bool EnableWindow(this Window window, bool enable)
    {
      return NativeMethods.EnableWindow(window.GetHandle(), enable);
    }

    public static bool IsWindowEnabled(this Window window)
    {
      return NativeMethods.IsWindowEnabled(window.GetHandle());
    }

    /// <summary>
    /// Shows the window as a modal dialog.
    /// </summary>
    /// <remarks>
    /// This function is needed when switching to multiple monitors, because the default WPF 
    /// functionality for modal dialogs does not work for unmanaged windows.
    /// In that case the dialog is shown as the functionality always searches for managed windows only,
    /// loses focus and results in unresponsive behaviour.
    /// </remarks>
    public static bool? ShowDialogAsModal(this Window dialog)
    {
      if(dialog == null)
      {
        return null;
      }
      bool? result = null;

      // Check if the WPF Application has a active(foreground) window. If yes use it if not use native modal approach
      dialog.Owner = Application.Current.FindActiveWindow();

      if(dialog.Owner != null)
      {
        result = dialog.ShowDialog();
      }
      else
      {
        // WPF Application does not have a window or toplevel window is not WPF window
        // get top window via GetForeGroundWindow (does NOT work for winforms!) or GetActiveWindow (only works for main thread of process)
        var windowHandle = Application.Current.FindActiveWindowHandle();

        // Now not disabling the desktop window, because that prevents showing the LAURA window (first window) on top.
        if(windowHandle != IntPtr.Zero)
        {
          // The native window is brought forward, parented to the dialog, and disabled so it
          // cannot take input while the dialog is open.
          NativeMethods.SetForegroundWindow(windowHandle);
          NativeMethods.SetParent(
            new WindowInteropHelper(dialog) { Owner = windowHandle }.Handle, windowHandle);
          NativeMethods.EnableWindow(windowHandle, false);
          result = dialog.ShowDialog();
          // Re-enabling happens only on normal return; if ShowDialog throws, the native window
          // stays disabled.
          NativeMethods.EnableWindow(windowHandle, true);
        }
        else
        {
          // Without any active window the dialog is shown with no owner.
          result = dialog.ShowDialog();
        }
      }

      return result;
    }
  }
}
