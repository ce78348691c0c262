/*
 * Flashes a WPF window through the Win32 FlashWindowEx call, passing the window's native handle
 * and a flash count.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Interop;

namespace EvdaZa.Helper
{
  public static class FlashWindowHelper
  {
    private static Window flashWindow;

    private static uint maxTimes = 3;

    public static void Flash(
      uint times,
      Window window )
    {
      if (window == null)
        throw new ArgumentNullException("window");

      flashWindow = window;

      // Zero keeps the last nonzero count, initially 3, because maxTimes is static and persists
      // between calls.
      if (times > 0)
        maxTimes = times;

      NativeMethods.FLASHWINFO info = new NativeMethods.FLASHWINFO();
      info.cbSize = (uint)Marshal.SizeOf(info);
      info.hwnd = new WindowInteropHelper(flashWindow).Handle;
      info.dwFlags = 2;
      info.uCount = maxTimes;
      info.dwTimeout = 0;
      NativeMethods.FlashWindowEx(ref info);
    }
  }
}
