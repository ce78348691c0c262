/*
 * Abstract virtualizing list panel that adds rubber-band selection through a SelectionRectangle.
 * On Loaded, unless the owner allows only single selection, the panel creates the rectangle, hooks
 * the left mouse button on its ancestor ScrollViewer to start a selection, and hands itself to the
 * rectangle's Initialize. Rectangles given to the ISelectionRectangleSupport UpdateSelection are
 * shifted by AnimatedVerticalOffset before they reach the subclass. StartScrolling and
 * StopScrolling drive a shared timer that scrolls the ScrollViewer vertically.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;

using EvdaZa.Extensions;
using EvdaZa.Helper;
using System.Diagnostics.CodeAnalysis;

namespace EvdaZa
{
    public abstract class VirtualizingSelectionRectPanel : VirtualizingListBoxPanel, ISelectionRectangleSupport
    {
        public static readonly DependencyProperty SelectionRectangleTemplateProperty = DependencyProperty.Register("SelectionRectangleTemplate", typeof(DataTemplate), typeof(VirtualizingSelectionRectPanel), new UIPropertyMetadata(null));
        ScrollViewer scrollViewer;

        /// <summary>
        /// Receives both rectangles already shifted by the animated vertical offset. oldRectangle
        /// may be Rect.Empty.
        /// </summary>
        protected abstract bool UpdateSelection(Rect newRectangle, Rect oldRectangle);

        #region ISelectionRectangleSupport Interface

        public SelectionRectangle SelectionRectangle
        {
            get;
            set;
        }

        /// <summary>
        /// Rect.Offset throws on an empty rectangle, so an empty old rectangle is passed on
        /// unshifted. Only the local copies are moved by AnimatedVerticalOffset; with offset 40, a
        /// new rectangle at Y 10 reaches the subclass at Y 50.
        /// </summary>
        bool ISelectionRectangleSupport.UpdateSelection(Rect newRectangle, Rect oldRectangle)
        {
            var animationOffset = new Vector(0, AnimatedVerticalOffset);
            if (!oldRectangle.IsEmpty)
            {
                oldRectangle.Offset(animationOffset);
            }

            newRectangle.Offset(animationOffset);
            return this.UpdateSelection(newRectangle, oldRectangle);
        }

        /// <summary>
        /// Clearing goes through the owning list's SelectedIndex, where -1 means no selection.
        /// </summary>
        void ISelectionRectangleSupport.ClearSelection()
        {
            ItemsOwner.SelectedIndex = -1;
        }

        /// <summary>
        /// Reports the ActualHeight of the ScrollViewer's content element.
        /// </summary>
        double ISelectionRectangleSupport.VisibleHeight
        {
            get
            {
                return Content.ActualHeight;
            }
        }

        #endregion ISelectionRectangleSupport Interface

        /// <summary>
        /// Found by searching the visual ancestors and then cached. While no ancestor is found, the
        /// search repeats on each access.
        /// </summary>
        ScrollViewer ScrollViewer
        {
            get
            {
                return scrollViewer ?? (scrollViewer = this.TryFindAncestor<ScrollViewer>());
            }
        }

        /// <summary>
        /// Null when the ScrollViewer's content is not a FrameworkElement.
        /// </summary>
        public FrameworkElement Content
        {
            get
            {
                return ScrollViewer.Content as FrameworkElement;
            }
        }


        #region Nested Types

        /// <summary>
        /// Single static timer shared by all panels. Set replaces the callback and factor, so only
        /// the most recent caller scrolls. Reset stops the timer and drops the callback, so the
        /// panel is no longer referenced.
        /// </summary>
        static class AutoScrollHandler
        {
            const double delta = 100;

            /// <summary>
            /// Every 100 ms the tick scrolls by 100 times the factor, that is, 100 units up or down
            /// per tick. The timer belongs to the dispatcher of the thread that first uses this
            /// class.
            /// </summary>
            static DispatcherTimer timer = new DispatcherTimer(TimeSpan.FromMilliseconds(delta), DispatcherPriority.Normal, timer_Tick, Dispatcher.CurrentDispatcher);
            static Action<double> updateCallback;
            static double deltaFactor;

            public static void Set(double newDeltaFactor, Action<double> newCallback)
            {
                deltaFactor = newDeltaFactor;
                updateCallback = newCallback;
                timer.Start();
            }

            public static void Reset()
            {
                timer.Stop();

                updateCallback = null;
            }

            static void timer_Tick(object sender, EventArgs e)
            {
                if (updateCallback != null)
                {
                    updateCallback(delta * deltaFactor);
                }
            }
        }

        #endregion
        #region SelectionRectangle Support

        /// <summary>
        /// Only the sign of direction.Y matters: positive scrolls down, negative scrolls up, and
        /// zero stops. A direction of (5, -3) scrolls up by 100 per tick; horizontal components are
        /// ignored.
        /// </summary>
        public void StartScrolling(Vector direction)
        {
            Action<double> update = delta => ScrollViewer.ScrollToVerticalOffset(ScrollViewer.ContentVerticalOffset + delta);
            if (direction.Y > 0)
            {
                AutoScrollHandler.Set(1.0, update);
            }
            else if (direction.Y < 0)
            {
                AutoScrollHandler.Set(-1.0, update);
            }
            else
            {
                AutoScrollHandler.Reset();
            }
        }

        public void StopScrolling()
        {
            AutoScrollHandler.Reset();
        }
        
        /// <summary>
        /// Single-selection lists get no rectangle. The rectangle is created once with the template
        /// current at that moment and survives unload, while the mouse hook and Initialize run on
        /// every load.
        /// </summary>
        protected override void OnLoaded()
        {
            base.OnLoaded();

            if (ItemsOwner.SelectionMode == SelectionMode.Single)
            {
                return;
            }

            if (SelectionRectangle == null)
            {
                SelectionRectangle = new SelectionRectangle();
                SelectionRectangle.DataTemplate = SelectionRectangleTemplate;
            }

            ScrollViewer.MouseLeftButtonDown += new MouseButtonEventHandler(SelectionRectangleSupport_MouseLeftButtonDown);

            SelectionRectangle.Initialize(this);
        }

        protected override void OnUnloaded()
        {
            base.OnUnloaded();

            // A new delegate to the same method on the same instance compares equal, so this
            // removes the handler added in OnLoaded.
            ScrollViewer.MouseLeftButtonDown -= new MouseButtonEventHandler(SelectionRectangleSupport_MouseLeftButtonDown);
        }

        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);

            // When the animated offset changes, the rectangle's first corner is shifted to the new
            // offset.
            if (SelectionRectangle != null && e.Property == AnimatedVerticalOffsetProperty)
            {
                SelectionRectangle.ShiftFirstSelectedCorner(new Vector(0, AnimatedVerticalOffset));
            }
        }

        /// <summary>
        /// Starts a selection at the press point relative to the content, together with the current
        /// animated offset. It marks the press handled so later handlers on the route, including
        /// the ScrollViewer's own, skip it.
        /// </summary>
        void SelectionRectangleSupport_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (SelectionRectangle != null)
            {
                SelectionRectangle.BeginSelection(e.GetPosition(Content), new Vector(0, AnimatedVerticalOffset));
                e.Handled = true;
            }
        }

        #endregion
        #region Public Properties

        public DataTemplate SelectionRectangleTemplate
        {
            get { return (DataTemplate)GetValue(SelectionRectangleTemplateProperty); }
            set { SetValue(SelectionRectangleTemplateProperty, value); }
        }

        #endregion
    }
}
