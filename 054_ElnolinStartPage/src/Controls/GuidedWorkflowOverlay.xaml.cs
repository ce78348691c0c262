/*
 * Shows a grey overlay that reveals registered screen areas one at a time as numbered guided
 * steps. Steps are registered with AddStep and can be moved with UpdateStep. Once the control
 * loads, a 600 ms timer activates one more step per tick: it adds a decoration for that step and
 * rebuilds the grey background's opacity mask so each active step's rectangle is cut out. The
 * counter activatedSteps links the timer, the decoration lookup and the mask rebuild. The overlay
 * never closes itself; it raises CloseRequested when the view mode changes, the button is clicked,
 * or a mouse press lands outside the grey background.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;

using Elnolin.Sdk;
using Elnolin.Sdk.ViewModels;

namespace Elnolin.StartPage.Controls
{
    public partial class GuidedWorkflowOverlay : UserControl
    {
        /// <summary>
        /// Number of steps revealed so far, which is also the number of decorations added; it ends
        /// one past steps.Count when the timer stops.
        /// </summary>
        private int activatedSteps = 0;
        private DispatcherTimer timer = new DispatcherTimer();

        private readonly Brush CutBrush = new SolidColorBrush(Color.FromArgb(0x1E, 0x0, 0x0, 0x0));

        public event EventHandler CloseRequested;

        private List<WorkflowStep> steps = new List<WorkflowStep>();
        private IMainViewModel mainViewModel;


        public GuidedWorkflowOverlay()
        {
            timer.Interval = TimeSpan.FromMilliseconds(600);
            timer.Tick += timer_Tick;
            InitializeComponent();
            mainViewModel = CompositionHelper.Default.Container.GetExportedValue<IMainViewModel>();
            Loaded += GuidedWorkflowOverlay_Loaded;
            Unloaded += GuidedWorkflowOverlay_Unloaded;
        }

        void timer_Tick(object sender, EventArgs e)
        {
            activatedSteps++;
            // With 3 steps, ticks 1 to 3 reveal steps 1 to 3, and the fourth tick raises the
            // counter to 4 and stops the timer.
            if (activatedSteps > steps.Count)
            {
                // The last step has been activated, so stop the timer
                timer.Stop();
                return;
            }
            GenerateStepDecoration(activatedSteps);
            GenerateOpacityMask(activatedSteps);
        }

        private void GuidedWorkflowOverlay_Loaded(object sender, RoutedEventArgs e)
        {
            if (mainViewModel != null)
            {
                mainViewModel.ViewModeChanged += mainViewModel_ViewModeChanged;
            }
            MouseDown += MainWindow_MouseDown;
            timer.Start();
        }

        private void GuidedWorkflowOverlay_Unloaded(object sender, RoutedEventArgs e)
        {
            if (mainViewModel != null)
            {
                mainViewModel.ViewModeChanged -= mainViewModel_ViewModeChanged;
            }
            MouseDown -= MainWindow_MouseDown;
        }

        void mainViewModel_ViewModeChanged(object sender, EventArgs e)
        {
            CloseOverlay();
        }

        private void MainWindow_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // OriginalSource is the innermost element under the pointer. A press directly on the
            // grey background keeps the overlay open, while a press on anything else, such as a
            // decoration, requests closing.
            if (e.OriginalSource != greyBackground)
            {
                CloseOverlay();
            }
        }

        private void UpdateStepDecorationPosition(int index)
        {
            // index is zero-based, so with activatedSteps at 2 only indices 0 and 1 have
            // decorations.
            if (index >= activatedSteps)
            {
                // The step is not activated and the WorkflowDecoration is not yet in the Childern
                return;
            }

            // Relies on decorations being appended to ElementHost in step order, so the child
            // index matches the step index.
            UIElement element = ElementHost.Children[index];
            WorkflowStepDecoration decoration = element as WorkflowStepDecoration;
            if (decoration != null)
            {
                decoration.Position = steps[index].Position;
            }
        }

        /// <summary>
        ///     Generates the WorkflowStepDecoration for the step <paramref name="stepNumber"/>.
        /// </summary>
        /// <param name="stepNumber">The number of the step, for which the WorkflowStepDecoration should be generated.</param>
        private void GenerateStepDecoration(int stepNumber)
        {
            // stepNumber is one-based, so step 1 reads steps[0].
            WorkflowStep step = steps[stepNumber - 1];

            var decoration = new WorkflowStepDecoration()
            {
                Position = step.Position,
                Label = step.Label, 
                StepNumber = stepNumber
            };

            ElementHost.Children.Add(decoration);
        }

        private void GenerateOpacityMask(int activeSteps)
        {
            var mask = new DrawingBrush();
            mask.Stretch = Stretch.None;
            mask.AlignmentX = AlignmentX.Left;
            mask.AlignmentY = AlignmentY.Top;
            var geometry = new GeometryGroup();
            // GeometryGroup's default EvenOdd fill rule turns each step rectangle inside this
            // large one into a hole, leaving the grey background transparent over active steps.
            // The extra 2000 keeps the mask covering the whole control even without stretching
            // from the top-left.
            AddRectToGeometryGroup(geometry, new Rect(
                0,
                0,
                this.ActualWidth + 2000,
                this.ActualHeight + 2000)
            );

            int count = 0;
            foreach (WorkflowStep step in steps)
            {
                count++;
                // Only the first activeSteps rectangles are cut out, in registration order.
                if (count > activeSteps) 
                    break;          
                AddRectToGeometryGroup(geometry, step.Position);
            }

            mask.Drawing = new GeometryDrawing()
            {
                Geometry = geometry,
                Brush = Brushes.Black
            };

            greyBackground.OpacityMask = mask;
        }

        /// <summary>
        /// Adds the <see cref="Rect"/> to the specified <see cref="GeometryGroup"/>.
        /// </summary>
        /// <param name="group">The <see cref="GeometryGroup"/> to add the <see cref="Rect"/> to.</param>
        /// <param name="rect">The <see cref="Rect"/> to add to the <see cref="GeometryGroup"/></param>
        private void AddRectToGeometryGroup(GeometryGroup group, Rect rect)
        {
            group.Children.Add(new RectangleGeometry(rect));
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            CloseOverlay();
        }

        private void CloseOverlay()
        {
            // Raising the event with no subscribers would throw, so it is skipped.
            if (CloseRequested != null)
            {
                CloseRequested(this, EventArgs.Empty);
            }
        }

        public void AddStep(string label, Rect position)
        {
            // Create a new step
            var step = new WorkflowStep()
            {
                Label = label,
                Position = position
            };

            // A step added after the timer has stopped is never revealed, since only ticks create
            // decorations.
            steps.Add(step);
        }

        public void UpdateStep(int index, Rect position)
        {
            // The list indexer throws for an out-of-range index. An unchanged position returns
            // early, so the mask is not rebuilt needlessly.
            if (steps[index].Position == position)
            {
                return; // Nothing changed
            }
            
            steps[index].Position = position;
            UpdateStepDecorationPosition(index);
            // The mask is rebuilt from scratch for all active steps, because it holds copies of
            // every step rectangle.
            GenerateOpacityMask(activatedSteps);
        }
    }
}
