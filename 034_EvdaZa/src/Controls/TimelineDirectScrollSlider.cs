using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Input;

namespace EvdaZa.Controls
{
  /// <summary>
  /// A element scrolling by the slider value.
  /// </summary>
  public class TimelineDirectScrollSlider : ScrollBar
  {
    /// <summary>
    /// Identifies the ScrollSpeed dependency property.
    /// </summary>
    public static readonly DependencyProperty ScrollSpeedProperty = DependencyProperty.Register(
      "ScrollSpeed", typeof(double), typeof(TimelineDirectScrollSlider), new UIPropertyMetadata(0.0d));

    /// <summary>
    /// Speed of the scroll.
    /// </summary>
    /// <remarks>
    /// This property is read by the control template.
    /// </remarks>
    public double ScrollSpeed
    {
      // Bound by the control template, so changes to it drive the scrolling there.
      get { return (double)GetValue(ScrollSpeedProperty); }
      set { SetValue(ScrollSpeedProperty, value); }
    }

    public TimelineDirectScrollSlider()
    {
      // Line and page commands share the same handlers, so page clicks scroll one short step like
      // line clicks.
      CommandBindings.Add(new CommandBinding(ScrollBar.LineUpCommand, LineUp));
      CommandBindings.Add(new CommandBinding(ScrollBar.LineDownCommand, LineDown));
      CommandBindings.Add(new CommandBinding(ScrollBar.PageUpCommand, LineUp));
      CommandBindings.Add(new CommandBinding(ScrollBar.PageDownCommand, LineDown));
    }

    private void LineUp(object sender, ExecutedRoutedEventArgs e)
    {
      // yeah it looks like a hack but it is the simplest ( and possibly only way how to keep 5 steps per second when increasing and 
      // reset to 0 after halt.
      ScrollSpeed = 3;
      // Setting 3 and then 0 raises two change notifications, so listeners see a brief speed and
      // the speed always ends at rest.
      ScrollSpeed = 0;
    }

    private void LineDown(object sender, ExecutedRoutedEventArgs e)
    {
      ScrollSpeed = -3;
      ScrollSpeed = 0;
    }
  }
}
