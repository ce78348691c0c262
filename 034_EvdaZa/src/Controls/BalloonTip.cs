/*
 * Shows a separate BalloonWindow for this control while IsBalloonVisible is true, and hides or
 * discards it otherwise. The control itself only holds settings, as dependency properties, that
 * the window reads for its style, content, arrow placement, offsets, timeout and clipping. Changes
 * to IsBalloonVisible pass through the static property callback to the instance method, which acts
 * only once the control is loaded. The Loaded handler replays the current value, and the Unloaded
 * handler closes the window. When the window unloads by itself, the control drops its reference
 * and resets IsBalloonVisible to false.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace EvdaZa.Controls
{
   /// <summary>
   /// Lets child content written in XAML inside a BalloonTip go into the Content property.
   /// </summary>
   [System.Windows.Markup.ContentProperty("Content")]
   public class BalloonTip : Control
   {
      #region Constructors
      public BalloonTip()
      {
         // Both handlers defer their work through the dispatcher, so it runs after the load or
         // unload pass rather than inside it.
         this.Loaded += self_Loaded;
         this.Unloaded += self_Unloaded;
      }
      #endregion // Constructors

      #region Methods
      private void self_Loaded(object sender, RoutedEventArgs e)
      {
         this.Dispatcher.BeginInvoke(
             (Action)(() =>
             {
                // IsBalloonVisible may have been set to true before load, when the change callback
                // returned early, so the current value is applied again here.
                this.IsBalloonVisible_Changed();
             }));
      }

      private void self_Unloaded(object sender, RoutedEventArgs e)
      {
         this.Dispatcher.BeginInvoke(
             (Action)(() =>
             {
                // The null check makes an unload after the window has already gone do nothing.
                if (balloonWindow != null)
                {
                   balloonWindow.Close();
                   balloonWindow = null;
                   this.IsBalloonVisible = false;
                }
             }));
      }

      private static void IsBalloonVisible_Changed(DependencyObject d, DependencyPropertyChangedEventArgs e)
      {
         // Property-changed callbacks are static, so this forwards to the instance whose value
         // changed.
         BalloonTip self = d as BalloonTip;
         if (self != null)
         {
            self.IsBalloonVisible_Changed();
         }
      }

      private void IsBalloonVisible_Changed()
      {
         // Before load there is no owner window to attach to; the Loaded handler calls this method
         // again later.
         if (!this.IsLoaded)
            return;
         if (this.IsBalloonVisible)
         {
            // The window is created on the first true and reused for later show and hide cycles
            // until it unloads.
            if (balloonWindow == null)
            {
               balloonWindow = new BalloonWindow(this);
               balloonWindow.Unloaded += balloonWindow_Unloaded;
            }
            balloonWindow.Show();
         }
         else
         {
            if (balloonWindow != null)
            {
               balloonWindow.Hide();
            }
         }
      }

      private void balloonWindow_Unloaded(object sender, RoutedEventArgs e)
      {
         if (balloonWindow != null)
         {
            // Clearing both the flag and the field means the next true builds a new window, since
            // a closed WPF window cannot be shown again.
            IsBalloonVisible = false;
            balloonWindow.Unloaded -= balloonWindow_Unloaded;
            balloonWindow = null;
         }
      }
      #endregion // Methods

      #region Properties
      public Style WindowStyle
      {
         get { return (Style)GetValue(WindowStyleProperty); }
         set { SetValue(WindowStyleProperty, value); }
      }

      public object Content
      {
         get { return GetValue(ContentProperty); }
         set { SetValue(ContentProperty, value); }
      }

      public double HorizontalArrowOffset
      {
         get { return (double)GetValue(HorizontalArrowOffsetProperty); }
         set { SetValue(HorizontalArrowOffsetProperty, value); }
      }

      public double HorizontalOffset
      {
         get { return (double)GetValue(HorizontalOffsetProperty); }
         set { SetValue(HorizontalOffsetProperty, value); }
      }

      public double VerticalOffset
      {
         get { return (double)GetValue(VerticalOffsetProperty); }
         set { SetValue(VerticalOffsetProperty, value); }
      }

      public BalloonTipArrowPlacement ArrowPlacement
      {
         get { return (BalloonTipArrowPlacement)GetValue(ArrowPlacementProperty); }
         set { SetValue(ArrowPlacementProperty, value); }
      }

      /// <summary>
      /// A Timeout of TimeSpan.Zero, the default, gives the window no close timer.
      /// </summary>
      public TimeSpan Timeout
      {
         get { return (TimeSpan)GetValue(TimeoutProperty); }
         set { SetValue(TimeoutProperty, value); }
      }

      public FrameworkElement ClippingElement
      {
         get { return (FrameworkElement)GetValue(ClippingElementProperty); }
         set { SetValue(ClippingElementProperty, value); }
      }

      public bool IsBalloonVisible
      {
         get { return (bool)GetValue(IsBalloonVisibleProperty); }
         set { SetValue(IsBalloonVisibleProperty, value); }
      }
      #endregion // Properties

      #region Fields
      public static readonly DependencyProperty WindowStyleProperty =
         DependencyProperty.Register("WindowStyle", typeof(Style), typeof(BalloonTip));

      public static readonly DependencyProperty ContentProperty =
         DependencyProperty.Register("Content", typeof(object), typeof(BalloonTip));

      public static readonly DependencyProperty HorizontalArrowOffsetProperty =
         DependencyProperty.Register("HorizontalArrowOffset", typeof(double), typeof(BalloonTip));

      public static readonly DependencyProperty HorizontalOffsetProperty =
         DependencyProperty.Register("HorizontalOffset", typeof(double), typeof(BalloonTip));

      public static readonly DependencyProperty VerticalOffsetProperty =
         DependencyProperty.Register("VerticalOffset", typeof(double), typeof(BalloonTip));

      public static readonly DependencyProperty ArrowPlacementProperty =
         DependencyProperty.Register("ArrowPlacement", typeof(BalloonTipArrowPlacement), typeof(BalloonTip));

      public static readonly DependencyProperty TimeoutProperty =
         DependencyProperty.Register("Timeout", typeof(TimeSpan), typeof(BalloonTip));

      public static readonly DependencyProperty ClippingElementProperty =
         DependencyProperty.Register("ClippingElement", typeof(FrameworkElement), typeof(BalloonTip));

      /// <summary>
      /// Two-way by default, so the resets to false inside this class reach a bound source without
      /// an explicit binding mode.
      /// </summary>
      public static readonly DependencyProperty IsBalloonVisibleProperty =
         DependencyProperty.Register("IsBalloonVisible",
                                     typeof(bool),
                                     typeof(BalloonTip),
                                     new FrameworkPropertyMetadata(
                                             false,
                                             FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
                                             IsBalloonVisible_Changed));

      /// <summary>
      /// Null while no balloon window exists; set on the first show and cleared when the window or
      /// this control unloads.
      /// </summary>
      private BalloonWindow balloonWindow;
      #endregion // Fields
   }
}
