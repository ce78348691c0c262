/*
 * Base context menu whose subclasses assign a slider that the mouse wheel drives while the menu is
 * shown. The constructor and Loaded subscribe Opened and IsVisibleChanged. Opening focuses the
 * slider, and becoming visible hooks PreviewMouseWheel, which is unhooked again when the menu
 * hides. The wheel handler moves the slider by a step scaled to its range and clamps the result. A
 * nested automation peer exposes the menu as a window whose children come from the logical tree.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Controls;
using System.Windows.Input;

namespace EvdaZa.Controls
{


    public abstract class MouseWheelSliderContextMenu : ContextMenu
    {
        #region CustomAutomationPeer

        /// <summary>
        /// Automation peer that reports the menu with a fixed control type and class name. It
        /// builds its child list by walking the logical tree instead of using the default children.
        /// </summary>
        class CustomAutomationPeer : ContextMenuAutomationPeer
        {
            public CustomAutomationPeer(MouseWheelSliderContextMenu owner):
                base(owner)
            {
            }

            protected override System.Windows.Automation.Peers.AutomationControlType GetAutomationControlTypeCore()
            {
                return AutomationControlType.Window;
            }

            protected override string GetClassNameCore()
            {
                return "MouseWheelSliderContextMenu";
            }

            protected override System.Collections.Generic.List<AutomationPeer> GetChildrenCore()
            {
                var children = new System.Collections.Generic.List<AutomationPeer>();
                AddLogicalChildrenPeers(Owner, children);
                return children;
            }

            /// <summary>
            /// Adds one peer per logical UIElement child, reusing an existing peer or creating one.
            /// A child with no peer is replaced by its own descendants through recursion, so
            /// elements without peers are flattened away. Logical children that are not UIElements,
            /// such as plain strings, are skipped.
            /// </summary>
            static void AddLogicalChildrenPeers(UIElement parent, System.Collections.Generic.List<AutomationPeer> automationChildren)
            {
                var logicalChildren = LogicalTreeHelper.GetChildren(parent);
                foreach (var logicalChild in logicalChildren)
                {
                    var childElement = logicalChild as UIElement;
                    if (childElement != null)
                    {
                        var associatedPeer = UIElementAutomationPeer.FromElement(childElement);
                        if (associatedPeer == null)
                        {
                            associatedPeer = UIElementAutomationPeer.CreatePeerForElement(childElement);
                        }

                        if (associatedPeer != null)
                        {
                            automationChildren.Add(associatedPeer);
                        }
                        else
                        {
                            AddLogicalChildrenPeers(childElement, automationChildren);
                        }
                    }
                }
            }
        }

        #endregion CustomAutomationPeer

        /// <summary>
        /// Slider that the wheel handler and the Opened focus act on. Subclasses set it, and while
        /// it is null both handlers do nothing.
        /// </summary>
        public Slider WheelControlledSlider
        {
            get;
            protected set;
        }


        protected MouseWheelSliderContextMenu()
        {
            Loaded += MouseWheelSliderContextMenu_Loaded;
            Unloaded += MouseWheelSliderContextMenu_Unloaded;

            // Handlers are removed on Unloaded and attached again on Loaded.
            Opened += self_Opened;

            IsVisibleChanged += self_IsVisibleChanged;
        }

        /// <summary>
        /// Removing before adding keeps exactly one subscription per handler, even though the
        /// constructor already subscribed and Loaded can fire again after an Unloaded.
        /// </summary>
        void MouseWheelSliderContextMenu_Loaded(object sender, RoutedEventArgs e)
        {
            Opened -= self_Opened;
            Opened += self_Opened;

            this.IsVisibleChanged -= self_IsVisibleChanged;
            this.IsVisibleChanged += self_IsVisibleChanged;
        }

        void MouseWheelSliderContextMenu_Unloaded(object sender, RoutedEventArgs e)
        {
            Opened -= self_Opened;

            this.IsVisibleChanged -= self_IsVisibleChanged;
        }

        protected override AutomationPeer OnCreateAutomationPeer()
        {
            return new CustomAutomationPeer(this);
        }

        /// <summary>
        /// Moving focus to the slider when the menu opens lets keyboard input reach it at once.
        /// </summary>
        void self_Opened(object sender, EventArgs e)
        {
            if (WheelControlledSlider != null)
            {
                WheelControlledSlider.Focus();
            }
        }

        /// <summary>
        /// PreviewMouseWheel is subscribed only while the menu is visible, so wheel events are
        /// intercepted only when the menu is on screen.
        /// </summary>
        void self_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            var isVisible = (bool)e.NewValue;
            if (isVisible)
            {
                this.PreviewMouseWheel += self_PreviewMouseWheel;
            }
            else
            {
                this.PreviewMouseWheel -= self_PreviewMouseWheel;
            }
        }

        void self_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            if (WheelControlledSlider == null)
            {
                return;
            }

            // A hidden slider is left untouched and the event stays unhandled, so the wheel keeps
            // its normal effect.
            if (WheelControlledSlider.IsVisible)
            {
                // The step scales with the slider range and grows with the wheel delta. A
                // range of 100 with delta 120 gives 100 * 120 / 2400 = 5.
                double range = WheelControlledSlider.Maximum - WheelControlledSlider.Minimum;
                double delta = e.Delta;
                // Deltas below 1 in magnitude, including 0, become 1.
                if (Math.Abs(delta) < 1)
                {
                    delta = 1;
                }

                double adaptedDelta = range * delta / 2400.0;
                // The new value is clamped into [Minimum, Maximum]. With range 100, value 98 and
                // delta 120 the sum would be 103 and becomes 100. Negative deltas move the value
                // downward the same way.
                WheelControlledSlider.Value =
                    Math.Min(
                        Math.Max(WheelControlledSlider.Value + adaptedDelta,
                                WheelControlledSlider.Minimum),
                        WheelControlledSlider.Maximum);
                // Marking the event handled keeps later handlers on the route, such as the menu's
                // own, from reacting to this wheel turn.
                e.Handled = true;
            }
            else
            {
                Trace.TraceInformation("No wheel");
            }
        }
    }
}
