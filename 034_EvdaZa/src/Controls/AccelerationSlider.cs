using System;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using System.Windows.Threading;

namespace EvdaZa.Controls
{
  /// <summary>
  ///   Slider with acceleration in dependency on the final value.
  ///   Slider value cahnge -> position changes 
  ///                       -> slider move absolute to the position where the mouse was.
  /// </summary>
  public class AccelerationSlider : Slider
  {
    /// <summary>
    /// Caps the elapsed time used per update in milliseconds, so a stalled frame of 500 ms scrolls
    /// as if only 100 ms passed.
    /// </summary>
    private const double maxTickInterval = 100;

    /// <summary>
    /// Scroll speed in device-independent pixels per millisecond, the negated slider value.
    /// </summary>
    private double DIPperMS;
    private IScrollInfo scrollableElement;

    /// <summary>
    /// Gets the scrollable element being scrolled with the slider value.
    /// </summary>
    public IScrollInfo ScrollableElement
    {
      get
      {
        if (scrollableElement != null)
        {
          return scrollableElement;
        }
        if (ScrollViewer == null)
        {
          return null;
        }
        // sv.ScrollInfo since it is hidden so use system reflection to obtain it by its name.
        var result =
          (typeof(ScrollViewer)).GetProperty("ScrollInfo", BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(
            ScrollViewer, new object[] { }) as IScrollInfo;

        // Only a VirtualizingListBoxPanel is cached; any other scroll info is looked up again on
        // every read.
        scrollableElement = result as VirtualizingListBoxPanel;
        return result;
      }
    }

    public static readonly DependencyProperty ScrollViewerProperty = DependencyProperty.Register(
      "ScrollViewer", typeof(ScrollViewer), typeof(AccelerationSlider));
    public ScrollViewer ScrollViewer
    {
      get { return (ScrollViewer)GetValue(ScrollViewerProperty); }
      set { SetValue(ScrollViewerProperty, value); }
    }

    private Stopwatch inputInvokeStopwatch = new Stopwatch();
    private Stopwatch lastTick = new Stopwatch();
    private double dpiFactor = double.NaN;

    /// <summary>
    /// Initializes a new instance of the <see cref="AccelerationSlider"/> class.
    /// </summary>
    public AccelerationSlider()
      : base()
    {
      // Zero steps keep clicks on the track from moving the value; the large-change overrides
      // handle those clicks instead.
      SmallChange = 0;
      LargeChange = 0;
    }

    [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode",
      Justification = "Used where needed.")]
    private void timer_Tick(object sender, EventArgs e)
    {
      // Times how long queued input waits behind rendering; the stopwatch stops when the
      // Input-priority callback runs.
      if (!inputInvokeStopwatch.IsRunning)
      {
        inputInvokeStopwatch.Restart();
        //Only execute all on input prioriy when there is no other input on the queue.
        Dispatcher.BeginInvoke(new Action(InputProcessed), DispatcherPriority.Input);
      }

      if (updateOffsetInvokeRunning)
      {
        return;
      }

      // When input has waited over 150 ms, the offset update is queued at Input priority instead
      // of running inside the render callback, so pending input is handled first.
      if (inputInvokeStopwatch.ElapsedMilliseconds > 150)
      {
        BeginUpdateOffset();
      }
      else
      {
        UpdateOffset();
      }
    }

    private bool updateOffsetInvokeRunning;
    /// <summary>
    /// Updates the offset in the scrollable container in the dependency on the current slider value.
    /// </summary>
    private void BeginUpdateOffset()
    {
      if (updateOffsetInvokeRunning)
      {
        return;
      }

      updateOffsetInvokeRunning = true;
      Dispatcher.BeginInvoke(new Action(() =>
      {
        updateOffsetInvokeRunning = false;
        UpdateOffset();
      }), DispatcherPriority.Input);
    }

    private void InputProcessed()
    {
      inputInvokeStopwatch.Stop();
    }

    /// <summary>
    /// On halt of dragging reset the slider value.
    /// </summary>
    /// <param name="e">The <see cref="T:System.Windows.Input.MouseEventArgs"/> instance containing the event data.</param>
    protected override void OnLostMouseCapture(System.Windows.Input.MouseEventArgs e)
    {
      base.OnLostMouseCapture(e);
      // Releasing the thumb snaps back to zero, which stops scrolling through OnValueChanged.
      Value = 0;
    }

    /// <summary>
    /// Called whenever the value get change. Starts the timer to update the offset.
    /// </summary>
    /// <param name="oldValue">The old value.</param>
    /// <param name="newValue">The new value.</param>
    protected override void OnValueChanged(double oldValue, double newValue)
    {
      base.OnValueChanged(oldValue, newValue);
      // Values within 0.01 of zero count as rest and stop the render-frame timer.
      if (newValue < 0.01 && newValue > -0.01)
      {
        StopTimer();
        return;
      }
      StartTimer();
      DIPperMS = -newValue;
    }

    private void StartTimer()
    {
      // A running stopwatch marks the handler as already attached, which keeps Rendering from
      // being subscribed twice.
      if (lastTick.IsRunning || (ScrollableElement == null))
      {
        return;
      }

      lastTick.Restart();
      CompositionTarget.Rendering += timer_Tick;
    }

    private void StopTimer()
    {
      CompositionTarget.Rendering -= timer_Tick;
      lastTick.Stop();
    }

    private void UpdateOffset()
    {
      if (ScrollableElement == null)
      {
        return;
      }
      if (!lastTick.IsRunning)
      {
        return;
      }
      var currentOffset = ScrollableElement.VerticalOffset;
      // Distance is elapsed milliseconds times speed; at a slider value of -2 and 16 ms between
      // frames the offset grows by 32.
      var newOffsetDiff = Math.Min(maxTickInterval, lastTick.ElapsedMilliseconds) * DIPperMS;
      // Restarting here measures the next interval from this update, not from the frame.
      lastTick.Restart();

      double newOffset = currentOffset + newOffsetDiff;
      // Rounding to whole device pixels; at a factor of 1.25 an offset of 10.3 becomes 13 device
      // pixels, that is 10.4.
      newOffset = RoundOffsetToDevicePixels(newOffset);
      ScrollableElement.SetVerticalOffset(newOffset);
    }


    /// <summary>
    /// Returns the factor that calculates how many device pixels are used per DIP
    /// </summary>
    private double DPIFactor
    {
      get
      {
        if (double.IsNaN(dpiFactor))
        {
          // Cached on first use; needs the slider to be connected to a presentation source.
          PresentationSource ps = PresentationSource.FromVisual(this);
          Matrix transformToDevice = ps.CompositionTarget.TransformToDevice;
          dpiFactor = transformToDevice.Transform(new Point(1, 1)).X;
        }
        return dpiFactor;
      }
    }

    private double RoundOffsetToDevicePixels(double value)
    {
      double tmp = value * DPIFactor;
      tmp = Math.Round(tmp);
      return tmp / DPIFactor;
    }

    /// <summary>
    /// On large decrease with acceleration go one step up.
    /// </summary>
    protected override void OnDecreaseLarge()
    {
      if (ScrollableElement == null)
      {
        // Without a scroll target the value is pulsed to half the minimum and back to zero,
        // signalling one step through value-change notifications.
        Value = Minimum / 2;
        Value = 0;
      }
      else
      {
        // With a scroll target the track click becomes a single line scroll; decreasing the slider
        // maps to scrolling down.
        ScrollBar.LineDownCommand.Execute(null, this);
      }
    }

    /// <summary>
    /// On large increase with acceleration go one step down.
    /// </summary>
    protected override void OnIncreaseLarge()
    {
      if (ScrollableElement == null)
      {
        Value = Maximum / 2;
        Value = 0;
      }
      else
      {
        ScrollBar.LineUpCommand.Execute(null, this);
      }
    }

  }
}
