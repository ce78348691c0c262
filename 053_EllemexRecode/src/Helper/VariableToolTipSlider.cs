using System;
using System.Diagnostics.CodeAnalysis;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Threading;
using System.Windows.Input;

namespace Ellemex.Recode.Helper
{
    /// <summary>
    /// A slider that pulls the thumb onto SnapValue when it moves toward it, and holds it there
    /// until a short delay passes or the drag breaks away.
    /// </summary>
    public class VariableToolTipSlider : Slider
    {
        // Stores the autoToolTip instance of the base Slider class
        private ToolTip autoToolTip;
        // Records how much movement the thumb accumulates while snapped
        private double moveDuringSnap = 0.0;
        // Avoids recursion when OnValueChanged is triggered
        private bool sliderBusy;
        // Set to true whenever the thumb movement is in snap mode
        private bool isSnapped;

        #region Slider Implementation

        // Override the base method to allow snapping
        protected override void OnValueChanged(Double oldValue, Double newValue)
        {
            // NaN is the default of SnapValue and turns snapping off completely.
            if (Double.IsNaN(this.SnapValue))
            {
                base.OnValueChanged(oldValue, newValue);
                return;
            }

            // Test for re-entrancy
            if (sliderBusy == false)
            {
                // Setting Value below re-enters this method, and this flag makes that nested call
                // do nothing.
                sliderBusy = true;

                if (Math.Abs(newValue - SnapValue) < SnapInterval)
                {
                    // Snaps only when the value is moving toward SnapValue from either side, so
                    // dragging away from it is never held.
                    if ((newValue < SnapValue && oldValue < newValue)
                        || (newValue > SnapValue && oldValue > newValue))
                    {
                        isSnapped = true;
                        moveDuringSnap = 0;

                        // Move directly to the snap value
                        int snapDelay = SnapDelay;
                        this.Value = SnapValue;
                        // Force the ValueChanged to be suppressed.
                        base.OnValueChanged(oldValue, SnapValue);

                        // Releases the snap on a pool thread after SnapDelay milliseconds; the
                        // delay is copied first because the dependency property cannot be read off
                        // the UI thread.
                        ThreadPool.QueueUserWorkItem((a)=>
                            {
                                Thread.Sleep(snapDelay);
                                isSnapped = false;

                            });
                    }
                    else
                        base.OnValueChanged(oldValue, newValue);
                }
                else
                   base.OnValueChanged(oldValue, newValue);
            
                // Cleared on every path, so later changes are processed again.
                sliderBusy = false;
            }
        }

        /// <summary>
        /// This method allows the autoToolTip to show for the slider
        /// </summary>
        /// <param name="e"></param>
        protected override void OnThumbDragStarted(DragStartedEventArgs e)
        {
            base.OnThumbDragStarted (e);
            // You must use reflection to get at the base class's version of _autoToolTip
            ProcessAutoToolTipContent();
        }

        /// <summary>
        /// This method allows the autoToolTip to show during slide
        /// </summary>
        /// <param name="e"></param>
        [SuppressMessage("Microsoft.Usage", "CA1806:DoNotIgnoreMethodResults", MessageId = "System.Math.Abs(System.Double)", Justification = "Not Critical")]
        protected override void OnThumbDragDelta(DragDeltaEventArgs e)
        {
            // While snapped, drag deltas only add up the offset and do not move the thumb.
            if (isSnapped)
            {
                #region Check for break-away

                if (e == null)
                {
                    throw new ArgumentNullException("e");
                }

                if (this.Orientation == Orientation.Horizontal)
                {
                    this.moveDuringSnap += e.HorizontalChange;
                }
                else
                {
                    // Vertical change is subtracted because the value rises as the thumb moves up.
                    this.moveDuringSnap -= e.VerticalChange;
                }
                // More than 10 units of accumulated movement breaks away from the snap.
                if (Math.Abs(this.moveDuringSnap) > 10)
                {
                    isSnapped = false;
                }
                #endregion
            }
            else
            {
                base.OnThumbDragDelta (e);
                // You must use reflection to get at the base class's version of _autoToolTip
                ProcessAutoToolTipContent();
            }
        }
        #endregion

        /// <summary>
        /// Access the autoToolTip instance of the base Slider class
        /// </summary>
        protected ToolTip AutoToolTip 
        {
            get 
            {
                if (autoToolTip == null)
                {
                    // The autoToolTip field is marked as private however I need access to it
                    FieldInfo fieldInfo = typeof(Slider).GetField("_autoToolTip", BindingFlags.Instance | BindingFlags.NonPublic);
                    // Yields null if the base class has no such private field, and fails if the
                    // field lookup itself returns null.
                    autoToolTip = fieldInfo.GetValue(this) as ToolTip;
                }
                return autoToolTip;
            }
        }

        /// <summary>
        /// Overriden to process the auto tooltip content
        /// </summary>
        protected virtual void ProcessAutoToolTipContent()
        {
        }

        /// <summary>
        /// Identifies the SnapValue DependencyProperty
        /// </summary>
        public static readonly DependencyProperty SnapValueProperty =
            DependencyProperty.Register("SnapValue", typeof(Double), typeof(VariableToolTipSlider),
            new UIPropertyMetadata(Double.NaN));

        /// <summary>
        /// Identifies the SnapInterval DependencyProperty
        /// </summary>
        public static readonly DependencyProperty SnapIntervalProperty =
            DependencyProperty.Register("SnapInterval", typeof(Double), typeof(VariableToolTipSlider),
            new UIPropertyMetadata((Double)1.0));

        /// <summary>
        /// Identifies the SnapDelay DependencyProperty
        /// </summary>
        public static readonly DependencyProperty SnapDelayProperty =
            DependencyProperty.Register("SnapDelay", typeof(int), typeof(VariableToolTipSlider),
            new UIPropertyMetadata((int)50));

        #region properties

        /// <summary>
        /// The value of the Slider to snap to
        /// </summary>
        public Double SnapValue
        {
            get { return (double)this.GetValue(SnapValueProperty); }
            set { this.SetValue(SnapValueProperty, value); }
        }

        /// <summary>
        /// The snap spacing
        /// </summary>
        public Double SnapInterval
        {
            get { return (double)this.GetValue(SnapIntervalProperty); }
            set { this.SetValue(SnapIntervalProperty, value); }
        }

        /// <summary>
        /// Time in milliseconds before the snap is released
        /// </summary>
        public int SnapDelay
        {
            get { return (int)this.GetValue(SnapDelayProperty); }
            set { this.SetValue(SnapDelayProperty, value); }
        }
        #endregion
        #region Slider Implementation
        protected override void OnPreviewMouseUp(MouseButtonEventArgs e)
        {
            if (e == null)
            {
                throw new ArgumentNullException("e");
            }

            if (e.OriginalSource is Thumb)
            {
                // Releasing the thumb while snapped swallows the mouse-up, and the snap state is
                // always cleared.
                e.Handled = this.isSnapped;
                this.isSnapped = false;
            }
        }
        #endregion
    }
}
