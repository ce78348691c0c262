using System;
using System.ComponentModel;
using System.Linq;
using System.Globalization;
using System.Windows;
using System.Windows.Interop;
using Ellemex.Framework.Toolkit;
using Ellemex.Recode.Utilities;
using Ellemex.Recode.CommonContracts;

namespace Ellemex.Recode.Helper
{
  public static class Extensions
  {
    /// <summary>
    /// GetLocalizedDescription
    /// Call this method when you want to get a dynamically enum-value coupled localized value.
    /// Remarks: This extension method is for internal use only. Use MediaMenuViewModel class for outer use.    
    /// </summary>
    /// <param name="enumObj">enum oject</param>  
    /// <returns>the localized string</returns>
    public static string GetLocalizedDescription(this Enum enumObj)
    {
      // GetField returns null for values that match no single member, such as combined flags or
      // undefined numbers. The method then falls back to ToString().
      var fi = enumObj.GetType().GetField(enumObj.ToString());

      // get custom attribute
      if (fi != null)
      {
        // The first attribute found wins. A localizable attribute returns even if loading yields
        // an empty string, but an empty plain description is skipped and the search continues.
        foreach (var attr in fi.GetCustomAttributes(false))
        {
          // prefer localized description attributes
          if (attr is LocalizableDescriptionAttribute)
          {
            var lda = attr as LocalizableDescriptionAttribute;

            // get the missing localized description if necessary.
            if (string.IsNullOrEmpty(lda.LocalizedDescription))
            {
              lda.LocalizedDescription = Ellemex.Recode.Resources.StringLoader.LoadString(lda.Description);
            }

            // return localized description
            return lda.LocalizedDescription;
          }

          // handle description attributes
          if (attr is DescriptionAttribute)
          {
            var da = attr as DescriptionAttribute;
            if (!string.IsNullOrEmpty(da.Description))
            {
              return da.Description;
            }
          }
        }
      }

      // return the default
      return enumObj.ToString();
    }

    #region Framwork

    /// <summary>
    /// GetHandle
    /// </summary>
    /// <param name="window"></param>
    /// <returns></returns>
    public static IntPtr GetHandle(this DependencyObject window)
    {
      // Returns IntPtr.Zero for null or for a window that has no HwndSource yet, such as one that
      // was never shown.
      if (null != window)
      {
        var source = PresentationSource.FromDependencyObject(window) as HwndSource;
        if (null != source)
        {
          return source.Handle;
        }
      }
      return IntPtr.Zero;
    }

    /// <summary>
    /// ObjectNotDisposedError
    /// </summary>
    /// <param name="value"></param>
    public static void ObjectNotDisposedError(this IDisposable value)
    {
      if (value == null)
      {
        throw new ArgumentNullException("value");
      }

      // Logging is posted asynchronously to the UI dispatcher, so the caller does not wait.
      // Without a running Application nothing is logged.
      var application = Application.Current;
      if (null != application)
      {
        var message = string.Format(
            CultureInfo.InvariantCulture,
            "Undisposed object ({0})",
            value.GetType().Name);
        application.Dispatcher.BeginInvoke(
            (Action)(() => Logger.Warn(message)));
      }
    }

    #endregion Framwork

    #region IsWindowEnabled

    /// <summary>
    /// IsWindowEnabled
    /// </summary>
    /// <param name="window"></param>
    /// <returns></returns>
    public static bool IsWindowEnabled(this Window window)
    {
      return NativeMethods.IsWindowEnabled(window.GetHandle());
    }

    #endregion IsWindowEnabled

    #region Application

    /// <summary>
    /// FindActiveWindow
    /// </summary>
    /// <param name="self"></param>
    /// <returns></returns>
    public static Window FindActiveWindow(this Application self)
    {
      if (null != self)
      {
        // The query is lazy and is evaluated by FirstOrDefault.
        var windows = self.Windows.OfType<Window>().Where
            (w => w.IsLoaded && w.IsVisible && w.IsWindowEnabled());

        // walk up the owner chain to the topmost usable window
        for (var window = windows.FirstOrDefault(); null != window; window = window.Owner)
        {
          var owner = window.Owner;
          if (null == owner || !owner.IsWindowEnabled() || !owner.IsVisible)
          {
            return window;
          }
        }

        // fall back to the window owning the most windows
        return self.Windows.OfType<Window>()
                   .Where(w => w.IsLoaded && w.IsVisible && w.IsWindowEnabled())
                   .OrderByDescending(w => w.OwnedWindows.Count)
                   .FirstOrDefault();
      }
      return null;
    }

    #endregion Application

  }
}
