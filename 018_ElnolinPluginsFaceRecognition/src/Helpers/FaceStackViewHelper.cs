/*
 * Registers two inheritable attached properties: a text Style and an IsStackView flag, both owned
 * by FaceStackViewHelper. Once set on an element, either value reaches descendants that do not set
 * their own. Every get and set accessor throws ArgumentNullException for a null target.
 */
using System;
using System.Windows;

namespace Elnolin.Plugins.FaceRecognition.Helpers
{
  public static class FaceStackViewHelper
  {
    /// <summary>
    /// No default value is given, so the style reads as null until some ancestor sets it.
    /// </summary>
    public static readonly DependencyProperty StackViewTextStyleProperty = DependencyProperty.RegisterAttached
      (
        "StackViewTextStyle", typeof(Style), typeof(FaceStackViewHelper),
        new FrameworkPropertyMetadata{ Inherits = true }
      );

    /// <summary>
    /// Defaults to false. Descendants read the nearest ancestor's value through inheritance.
    /// </summary>
    public static readonly DependencyProperty IsStackViewProperty = DependencyProperty.RegisterAttached
      (
        "IsStackView", typeof(bool), typeof(FaceStackViewHelper),
        new FrameworkPropertyMetadata(false) {Inherits = true}
      );

    public static Style GetStackViewTextStyle(DependencyObject target)
    {
      if (target == null) throw new ArgumentNullException("target");
      return (Style) target.GetValue(StackViewTextStyleProperty);
    }

    public static void SetStackViewTextStyle(DependencyObject target, Style value)
    {
      if (target == null) throw new ArgumentNullException("target");
      target.SetValue(StackViewTextStyleProperty, value);
    }

    public static bool GetIsStackView(DependencyObject target)
    {
      if (target == null) throw new ArgumentNullException("target");
      return (bool) target.GetValue(IsStackViewProperty);
    }

    public static void SetIsStackView(DependencyObject target, bool value)
    {
      if (target == null) throw new ArgumentNullException("target");
      target.SetValue(IsStackViewProperty, value);
    }
  }
}
