/*
 * Plays an animation on the element named border whenever IsInflated changes. True starts the
 * "UXProgressBarIndicatorStoryboard" resource and false starts "UXProgressBarReverseStoryboard".
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Windows.Controls.Primitives;

namespace Ellemex.Framework.UXLibrary.Controls
{
	/// <summary>
	/// Interaction logic for ProgressBarIndicator.xaml
	/// </summary>
	public partial class ProgressBarIndicator
	{
		/// <summary>
		/// The callback runs only on an actual change, so the default false never triggers Deflate
		/// by itself. The first animation runs when IsInflated becomes true.
		/// </summary>
		public static readonly DependencyProperty IsInflatedProperty = DependencyProperty.Register("IsInflated", typeof(bool), typeof(ProgressBarIndicator),
			new UIPropertyMetadata(false, (DependencyObject d, DependencyPropertyChangedEventArgs args) =>
			{
				bool newValue = (bool)args.NewValue;
				var pbi = (ProgressBarIndicator)d;

				if (newValue == true)
				{
					pbi.Inflate();
				}
				else
				{
					pbi.Deflate();
				}
			})
		);

		public ProgressBarIndicator()
		{
			InitializeComponent();
		}

		public bool IsInflated
		{
			get
			{
				return (bool)GetValue(IsInflatedProperty);
			}
			set
			{
				SetValue(IsInflatedProperty, value);
			}
		}

		private void Inflate()
		{
			// FindResource throws if the key is not found in this element's resource lookup, so
			// both storyboards must be reachable from here.
			Storyboard sb = (Storyboard)FindResource("UXProgressBarIndicatorStoryboard");
			border.BeginStoryboard(sb);
		}

		private void Deflate()
		{
			Storyboard sb = (Storyboard)this.FindResource("UXProgressBarReverseStoryboard");
			border.BeginStoryboard(sb);
		}
	}
}
