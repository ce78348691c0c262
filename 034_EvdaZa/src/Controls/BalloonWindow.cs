/*
 * Top-level window that shows a BalloonTip's balloon and keeps it placed next to the tip on
 * screen. The constructor takes the tip as its data context and style source. On load the window
 * takes the tip's window as owner, subscribes to owner and tip changes that can move the tip, and
 * starts a close timer when Timeout is non-zero. Each of these changes, and a change of the
 * window's own size, calls UpdatePosition, which picks an anchor on the tip, shifts it by arrow
 * placement and offsets, and clamps the result to ClippingElement. The Unloaded handler removes
 * the subscriptions and stops the timer.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;

namespace EvdaZa.Controls 
{
   public class BalloonWindow : Window
   {
      #region Constructors
      public BalloonWindow(BalloonTip hostingControl)
      {
         if (hostingControl == null)
            throw new ArgumentNullException("hostingControl");
         
         this.hostingControl = hostingControl;

         this.Loaded += self_Loaded;
         this.Unloaded += self_Unloaded;

         // The tip as data context lets the window's style bind to the tip's properties such as
         // Content; the style is read once, so later WindowStyle changes do not reach an existing
         // window.
         this.DataContext = hostingControl;
         this.Style = hostingControl.WindowStyle;

         // The Close command routed from inside the window closes it.
         this.CommandBindings.Add(new CommandBinding(ApplicationCommands.Close, close_Executed));
      }
      #endregion // Constructors

      #region Methods
      private void self_Loaded(object sender, RoutedEventArgs e)
      {
                  // The owner is only known after load, once the tip sits in a window; an owned
                  // window stays above its owner.
                  Owner = Window.GetWindow(this.hostingControl);
         
         try
         {
            // Activation goes back to the owner so the main window stays active after the balloon
            // shows; a failure to activate is only traced as a warning.
            Owner.Activate();
         }
         catch(Win32Exception ex)
         {
            Trace.TraceWarning("{0}", ex);
         }

         Owner.StateChanged += Owner_StateChanged;
         Owner.LocationChanged += Owner_LocationChanged;
         Owner.SizeChanged += Owner_SizeChanged;

         hostingControl.SizeChanged += hostingControl_SizeChanged;
         // the following event can help us to trace the changes of Hosting UIElement's Layout
         // such as changes of appearance properties like Backgroud or Foreground
         // When we use these property to hide or show control, this event can help us to notice it
         hostingControl.LayoutUpdated += hostingControl_LayoutUpdated;
         hostingControl.Unloaded += hostingControl_Unloaded;

         if (hostingControl.Timeout != TimeSpan.Zero)
         {
            // This DispatcherTimer constructor starts the timer at once, so the window closes one
            // Timeout after loading unless it unloads first.
            this.timeoutTimer = new DispatcherTimer(hostingControl.Timeout, DispatcherPriority.ApplicationIdle, timeoutTimer_Tick, Dispatcher.CurrentDispatcher);
         }

         UpdatePosition();
      }

      private void hostingControl_Unloaded(object sender, RoutedEventArgs e)
      {
         Close();
      }

      private void self_Unloaded(object sender, RoutedEventArgs e)
      {
         if (Owner != null)
         {
            Owner.LocationChanged -= Owner_LocationChanged;
            Owner.SizeChanged -= Owner_SizeChanged;
            Owner.StateChanged -= Owner_StateChanged;
            Owner = null;
         }
         if (this.timeoutTimer != null)
         {
            this.timeoutTimer.Stop();
            this.timeoutTimer = null;
         }

         hostingControl.Unloaded -= hostingControl_Unloaded;
         hostingControl.SizeChanged -= hostingControl_SizeChanged;
         hostingControl.LayoutUpdated -= hostingControl_LayoutUpdated;
      }

      private void timeoutTimer_Tick(object sender, EventArgs e)
      {
         this.Close();
      }

      private void close_Executed(object sender, ExecutedRoutedEventArgs e)
      {
         this.Close();
      }

      protected override void OnMouseDown(MouseButtonEventArgs e)
      {
         base.OnMouseDown(e);
         // Clicks and key presses in the balloon hand activation back to the owner window.
         Owner.Activate();
      }

      protected override void OnKeyDown(KeyEventArgs e)
      {
         base.OnKeyDown(e);
         Owner.Activate();
      }

      private void hostingControl_LayoutUpdated(object sender, EventArgs e)
      {
         UpdatePosition();
      }

      private void Owner_StateChanged(object sender, EventArgs e)
      {
         UpdatePosition();
      }

      private void Owner_SizeChanged(object sender, SizeChangedEventArgs e)
      {
         UpdatePosition();
      }

      private void Owner_LocationChanged(object sender, EventArgs e)
      {
         UpdatePosition();
      }

      private void hostingControl_SizeChanged(object sender, SizeChangedEventArgs e)
      {
         UpdatePosition();
      }

      protected override void OnRenderSizeChanged(SizeChangedInfo sizeInfo)
      {
         base.OnRenderSizeChanged(sizeInfo);
         // The window's own size matters for the right and bottom placements and for clipping, so
         // a resize also repositions it.
         UpdatePosition();
      }

      private void UpdatePosition()
      {
         // While the tip is not visible the window keeps its last position.
         if (!hostingControl.IsVisible)
            return;

         // The anchor starts at the tip's centre; a positive HorizontalOffset moves it to the left
         // edge and a negative one to the right edge, a positive VerticalOffset to the bottom edge
         // and a negative one to the top. For a 100 by 40 tip with HorizontalOffset 10 and
         // VerticalOffset 5 the anchor is (0, 40).
         Point refSize = new Point(hostingControl.ActualWidth / 2, hostingControl.ActualHeight / 2);
         if (hostingControl.HorizontalOffset > 0)
            refSize.X = 0;
         if (hostingControl.HorizontalOffset < 0)
            refSize.X = hostingControl.ActualWidth;
         if (hostingControl.VerticalOffset > 0)
            refSize.Y = hostingControl.ActualHeight;
         if (hostingControl.VerticalOffset < 0)
            refSize.Y = 0;

         // PointToScreen gives device pixels, which go through NativeMethods.ConvertPixelToDIU
         // before use as window coordinates.
         Point refPoint = NativeMethods.ConvertPixelToDIU(
             hostingControl.PointToScreen(refSize));

         var top = 0.0;
         var left = 0.0;
         // Top placements put the window's top edge at the anchor and bottom placements its bottom
         // edge, and right placements shift it left by its width. With the anchor at screen (500,
         // 340), TopLeft and HorizontalArrowOffset 20 give top 340 - 5 = 335 and left 500 - 20 +
         // 10 = 490. An unlisted placement value leaves top and left at 0.
         switch (hostingControl.ArrowPlacement)
         {
            case BalloonTipArrowPlacement.TopLeft:
               top = refPoint.Y - hostingControl.VerticalOffset;
               left = refPoint.X - hostingControl.HorizontalArrowOffset + hostingControl.HorizontalOffset;
               break;
            case BalloonTipArrowPlacement.TopRight:
               top = refPoint.Y - hostingControl.VerticalOffset;
               left = refPoint.X - this.ActualWidth - hostingControl.HorizontalArrowOffset + hostingControl.HorizontalOffset;
               break;
            case BalloonTipArrowPlacement.BottomLeft:
               top = refPoint.Y - this.ActualHeight - hostingControl.VerticalOffset;
               left = refPoint.X - hostingControl.HorizontalArrowOffset + hostingControl.HorizontalOffset;
               break;
            case BalloonTipArrowPlacement.BottomRight:
               top = refPoint.Y - this.ActualHeight - hostingControl.VerticalOffset;
               left = refPoint.X - this.ActualWidth - hostingControl.HorizontalArrowOffset + hostingControl.HorizontalOffset;
               break;
         }

         FrameworkElement clippingElement = hostingControl.ClippingElement;
         if (clippingElement != null)
         {
            Point clipTopLeft = NativeMethods.ConvertPixelToDIU(
                clippingElement.PointToScreen(new Point(0, 0)));
            Point clipBottomRight = NativeMethods.ConvertPixelToDIU(
                clippingElement.PointToScreen(
                    new Point(clippingElement.ActualWidth,
                              clippingElement.ActualHeight)));

            // Each coordinate is clamped to keep the window inside the clipping element; if the
            // window is wider or taller than it, Math.Max wins and the window aligns with the
            // element's left or top edge.
            left = Math.Max(clipTopLeft.X, Math.Min(left, clipBottomRight.X - ActualWidth));
            top = Math.Max(clipTopLeft.Y, Math.Min(top, clipBottomRight.Y - ActualHeight));
         }

         this.Left = left;
         this.Top = top;
      }
      #endregion // Methods

      #region Fields
      private BalloonTip hostingControl;
      private DispatcherTimer timeoutTimer;
      #endregion // Fields
   }
}
