/*
 * A context menu base class that lets the mouse wheel move an embedded Slider while the menu is
 * shown, and exposes the menu's logical children to UI Automation. Opening the menu focuses the
 * slider. The wheel handler is attached when the menu becomes visible and detached when it is
 * hidden. Each wheel step moves the slider by a fixed share of its range, clamped to its bounds.
 * Derived classes must assign WheelControlledSlider; while it is null, nothing gets focus and
 * wheel events pass through unhandled.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Controls;
using System.Windows.Input;
using Ellemex.Recode;

namespace Ellemex.Recode.Controls
{
    /// <summary>
    /// Mouse wheel behavior overrides of WPF controls.
    /// <para>Use MouseWheelSliderContextMenu for scenarios when a Slider is inside a ContextMenu.</para>
    /// </summary>
    public abstract class MouseWheelSliderContextMenu : ContextMenu
    {
        /// <summary>
        /// Assigned by derived classes; null turns off both focusing on open and wheel handling.
        /// </summary>
        public Slider WheelControlledSlider { get; protected set; }

        protected MouseWheelSliderContextMenu()
        {
            this.Opened += this.self_Opened;
            this.IsVisibleChanged += this.self_IsVisibleChanged;
        }

        protected override AutomationPeer OnCreateAutomationPeer()
        {
            return new CustomAutomationPeer(this);
        }

        private void self_Opened(object sender, EventArgs e)
        {
            if (null != this.WheelControlledSlider)
            {
                this.WheelControlledSlider.Focus();
            }
        }

        /// <summary>
        /// Visibility alternates, so each show adds one wheel subscription and the matching hide
        /// removes it.
        /// </summary>
        private void self_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            bool isVisible = (bool)e.NewValue;
            if (isVisible)
            {
                this.PreviewMouseWheel += this.self_PreviewMouseWheel;
            }
            else
            {
                this.PreviewMouseWheel -= this.self_PreviewMouseWheel;
            }
        }

        private void self_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            if (null == this.WheelControlledSlider)
            {
                return;
            }

            if (this.WheelControlledSlider.IsVisible)
            {
                // For a slider from 0 to 100 this is 100, which scales the step in the formula
                // below.
                double range = this.WheelControlledSlider.Maximum - this.WheelControlledSlider.Minimum;
                double delta = e.Delta;
                // Treats a zero delta as the smallest step.
                if (Math.Abs(delta) < 1)
                {
                    delta = 1;
                }

                // With a range of 100 and a delta of 120, diff = 600 * 120 / 14400 = 5. A delta of -120
                // gives -5.
                double diff = 6 * range * delta / (Mouse.MouseWheelDeltaForOneLine * Mouse.MouseWheelDeltaForOneLine);
                // The new value is clamped to the slider's bounds; with a value of 98 and a step
                // of 5, the result is 100 rather than 103.
                this.WheelControlledSlider.Value = Math.Min(Math.Max(this.WheelControlledSlider.Value + diff, this.WheelControlledSlider.Minimum), this.WheelControlledSlider.Maximum);
                // Marking the tunneling preview event handled stops the following MouseWheel event
                // from reaching handlers that skip handled events.
                e.Handled = true;
            }
            else
            {
                // A hidden slider leaves the event unhandled, and the event is only traced.
                Trace.TraceInformation("No wheel");
            }
        }

        #region CustomAutomationPeer

        /// <summary>
        /// ContextMenu internally nests a PopupRoot which is not shown in the accessibility tools.
        /// CustomAutomationPeer is a helper class to recover the control hierarchy as expected.
        /// </summary>
        private class CustomAutomationPeer : ContextMenuAutomationPeer
        {
            public CustomAutomationPeer(MouseWheelSliderContextMenu owner)
                : base(owner)
            {
            }

            /// <summary>
            /// Reports the menu as a Window to automation clients.
            /// </summary>
            protected override AutomationControlType GetAutomationControlTypeCore()
            {
                return AutomationControlType.Window;
            }

            protected override string GetClassNameCore()
            {
                return "MouseWheelSliderContextMenu";
            }

            /// <summary>
            /// Children come from the logical tree, so elements nested under the popup's internal
            /// root are listed directly under the menu.
            /// </summary>
            protected override List<AutomationPeer> GetChildrenCore()
            {
                var automationChildren = new List<AutomationPeer>();
                AddLogicalChildrenPeers(this.Owner, automationChildren);
                return automationChildren;
            }

            /// <summary>
            /// A logical child with no peer is replaced by its own logical children, and the search
            /// repeats downward until peers are found. Children that are not UIElements are
            /// skipped.
            /// </summary>
            private static void AddLogicalChildrenPeers(UIElement parent, List<AutomationPeer> automationChildren)
            {
                var logicalChildren = LogicalTreeHelper.GetChildren(parent);
                foreach (object obj in logicalChildren)
                {
                    var child = obj as UIElement;
                    if (null != child)
                    {
                        // An existing peer is reused first, and a new one is created only when
                        // none exists.
                        AutomationPeer peer = UIElementAutomationPeer.FromElement(child);
                        if (null == peer)
                        {
                            peer = UIElementAutomationPeer.CreatePeerForElement(child);
                        }

                        if (null != peer)
                        {
                            automationChildren.Add(peer);
                        }
                        else
                        {
                            AddLogicalChildrenPeers(child, automationChildren);
                        }
                    }
                }
            }
        }
        #endregion
    }
}
