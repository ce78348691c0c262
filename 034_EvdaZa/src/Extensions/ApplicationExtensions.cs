/*
 * Helpers on Application that tell whether the code runs inside a designer and pick the window a
 * new dialog or popup should belong to. The window can be returned as a WPF Window or as a native
 * handle.
 */
namespace EvdaZa.Extensions {
  using System;
  using System.IO;
  using System.Reflection;
  using System.Windows;
  using System.Linq;

  public static class ApplicationExtensions {
    public static bool IsInDesignMode(this Application self) {
      if (self == null) {
        return false;
      }
      // Design mode is reported when the executing assembly's folder does not start with the
      // folder of the application type's assembly. A library below the application folder
      // therefore counts as running normally.
      string appPath = Path.GetDirectoryName(self.GetType().Assembly.Location);
      string assemblyPath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
      return !assemblyPath.StartsWith(appPath, StringComparison.OrdinalIgnoreCase);
    }

    public static Window FindActiveWindow(this Application self) {
      if (self != null) {
        var allWindows =
          from window in self.Windows.OfType<Window>()
          where window.IsLoaded && window.IsVisible && window.IsWindowEnabled() &&
            !(window is Controls.BalloonWindow) && window.IsActive
          select window;
        if (allWindows != null) {
          // Climbs the Owner chain from the first active window and stops at the first window
          // whose owner is missing, disabled or hidden.
          for (Window window = allWindows.FirstOrDefault(); window != null; ) {
            Window parentWindow = window.Owner;
            if ((parentWindow == null) || !parentWindow.IsWindowEnabled() || !parentWindow.IsVisible) {
              return window;
            }
            window = parentWindow;
          }
        }

        // With no active window, the enabled window owning the most windows is used; the last
        // query also drops the enabled check.
        Window withMostOwnedWindows = (
          from window in self.Windows.OfType<Window>()
          where window.IsLoaded && window.IsVisible && window.IsWindowEnabled() && !(window is Controls.BalloonWindow)
          orderby window.OwnedWindows.Count descending
          select window).FirstOrDefault();
        if (withMostOwnedWindows != null) {
          return withMostOwnedWindows;
        }

        return (
          from window in self.Windows.OfType<Window>()
          where window.IsLoaded && window.IsVisible && !(window is Controls.BalloonWindow)
          orderby window.OwnedWindows.Count descending
          select window).FirstOrDefault();
      }
      return null;
    }

    public static IntPtr FindActiveWindowHandle(this Application self) {
      if (self != null) {
        var windows =
          from window in self.Windows.OfType<Window>()
          where window.IsLoaded && window.IsVisible
          orderby window.OwnedWindows.Count descending
          select window;
        IntPtr windowHandle =  windows.FirstOrDefault().GetHandle();

        // A disabled window, for example one blocked by a modal dialog, is replaced by its enabled
        // popup until no further popup is found.
        while (IntPtr.Zero != windowHandle && !NativeMethods.IsWindowEnabled(windowHandle)) {
          // GW_ENABLEDPOPUP
          var nextHandle = NativeMethods.GetWindow(windowHandle, 6u);
          if (IntPtr.Zero == nextHandle) {
            break;
          }
          windowHandle = nextHandle;
        }

        return windowHandle;
      }

      return IntPtr.Zero;
    }
  }
}
