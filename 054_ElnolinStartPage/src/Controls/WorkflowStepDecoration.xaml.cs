/*
 * User control that draws a numbered, labelled workflow step at an absolute place, with its
 * show-up animation exposed as a progress value and its complement. DataContext is set to the
 * control itself, so its XAML binds directly to these dependency properties.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace Elnolin.StartPage.Controls
{
	public partial class WorkflowStepDecoration : UserControl
	{
		public static readonly DependencyProperty ShowupAnimationProgressProperty =
			DependencyProperty.Register("ShowupAnimationProgress", typeof(Double), typeof(WorkflowStepDecoration), new UIPropertyMetadata(0.0, ShowupAnimationProgressChanged));

		public static readonly DependencyProperty ShowupAnimationInvertedProgressProperty =
			DependencyProperty.Register("ShowupAnimationInvertedProgress", typeof(Double), typeof(WorkflowStepDecoration), new UIPropertyMetadata(1.0));

		public static readonly DependencyProperty LabelProperty =
			DependencyProperty.Register("Label", typeof(String), typeof(WorkflowStepDecoration), new UIPropertyMetadata());

		public static readonly DependencyProperty StepNumberProperty =
			DependencyProperty.Register("StepNumber", typeof(Int32), typeof(WorkflowStepDecoration), new UIPropertyMetadata(0));

		public WorkflowStepDecoration()
		{
			InitializeComponent();
			DataContext = this;
		}

		/// <summary>
		/// Write-only: places the control through its top-left margin and caps the label at 28 less
		/// than Left, so a Left of 120 gives a MaxWidth of 92.
		/// </summary>
		public Rect Position
		{
			set
			{
				Margin = new Thickness(value.Left, value.Top, 0, 0);
				Height = value.Height;
				Width = value.Width;
				labelContainer.MaxWidth = value.Left - 28;
			}
		}

		public Double ShowupAnimationProgress
		{
			get { return (Double)GetValue(ShowupAnimationProgressProperty); }
			set { SetValue(ShowupAnimationProgressProperty, value); }
		}

		/// <summary>
		/// Keeps the inverted value at 1 minus progress, so 0.25 gives 0.75; the defaults 0.0 and
		/// 1.0 already match before any change.
		/// </summary>
		private static void ShowupAnimationProgressChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			d.SetValue(ShowupAnimationInvertedProgressProperty, 1.0 - (Double)e.NewValue);
		}

		/// <summary>
		/// Meant to follow ShowupAnimationProgress; setting it directly breaks the pairing until
		/// progress changes again.
		/// </summary>
		public Double ShowupAnimationInvertedProgress
		{
			get { return (Double)GetValue(ShowupAnimationInvertedProgressProperty); }
			set { SetValue(ShowupAnimationInvertedProgressProperty, value); }
		}

		public String Label
		{
			get { return (String)GetValue(LabelProperty); }
			set { SetValue(LabelProperty, value); }
		}

		public Int32 StepNumber
		{
			get { return (Int32)GetValue(StepNumberProperty); }
			set { SetValue(StepNumberProperty, value); }
		}
	}
}
