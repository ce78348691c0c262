/*
 * Declares three WPF attached properties, IsSimple, ShowTooltip and DisabledTooltip, that any
 * UIElement can carry to control its tooltip. Each has static Get and Set accessors named after
 * the registered property, which is what lets XAML set them as attached properties.
 */
using System.Windows;

namespace Ellemex.Recode.Tooltips
{
  public static class TooltipHelper
  {
    #region Dependency Property "IsSimple"
    /// <summary>
    /// Reads as true on any element that never sets it; ShowTooltip uses the same default.
    /// </summary>
    public static readonly DependencyProperty IsSimpleProperty =
      DependencyProperty.RegisterAttached("IsSimple", typeof(bool), typeof(TooltipHelper), new PropertyMetadata(true));

    /// <summary>
    /// The parameter is typed object, but the property is registered as bool, so WPF rejects a
    /// non-boolean value when SetValue runs.
    /// </summary>
    public static void SetIsSimple(UIElement element, object value)
    {
      element.SetValue(IsSimpleProperty, value);
    }

    public static object GetIsSimple(UIElement element)
    {
      return (bool)element.GetValue(IsSimpleProperty);
    }
    #endregion

    #region Dependency Property "ShowTooltip"
    public static readonly DependencyProperty ShowTooltipProperty =
      DependencyProperty.RegisterAttached("ShowTooltip", typeof(bool), typeof(TooltipHelper), new PropertyMetadata(true));

    public static void SetShowTooltip(UIElement element, object value)
    {
      element.SetValue(ShowTooltipProperty, value);
    }

    public static object GetShowTooltip(UIElement element)
    {
      return (bool)element.GetValue(ShowTooltipProperty);
    }
    #endregion

    #region Dependency Property "DisabledTooltip"
    /// <summary>
    /// Registered without metadata, so it reads null until set and accepts any object as its value.
    /// </summary>
    public static readonly DependencyProperty DisabledTooltipProperty =
      DependencyProperty.RegisterAttached("DisabledTooltip", typeof(object), typeof(TooltipHelper));

    public static void SetDisabledTooltip(UIElement element, object value)
    {
      element.SetValue(DisabledTooltipProperty, value);
    }

    public static object GetDisabledTooltip(UIElement element)
    {
      return (object)element.GetValue(DisabledTooltipProperty);
    }
    #endregion
  }
}
