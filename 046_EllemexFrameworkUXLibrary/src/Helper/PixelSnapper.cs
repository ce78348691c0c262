using System;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Ellemex.Framework.Toolkit;

namespace Ellemex.Framework.UXLibrary.Helper {
	/// <summary>
	/// Decorator to snap the child to the physical device pixel grid. Activating and
	/// deactivating PixelSnapper via UseLayoutRounding functions correct.
	/// </summary>
	public sealed class PixelSnapper : Decorator {

		/// <summary>
		/// Left at its default value (0,0), so it is the decorator's own origin.
		/// </summary>
		private static readonly Point nullPoint;
		private Vector compensation=new Vector();

		/// <summary>
		/// Constructor which links the LayoutUpdated event with the functionality.
		/// </summary>
		public PixelSnapper() {
			// Compensation is recomputed after every layout pass, because the position in the
			// window can change without this element being re-measured.
			LayoutUpdated += self_LayoutUpdated;

		}
		/// <summary>
		/// Gets the desired size of child and staggers up to the next full pint on a physical
		/// device.
		/// </summary>
		/// <param name="constraint">The size which the given element wanted by the child</param>
		/// <returns>The desired size of the child which is only pixel-aware</returns>
		protected override Size MeasureOverride(Size constraint) {
			var child = (UIElement) Child;
			if (child != null) {
				child.Measure(constraint);
				if (UseLayoutRounding) 
					return child.DesiredSize;
				// Rounds up and adds one pixel in each direction, leaving room for the shift
				// applied by the compensation; for example 10.3 x 5 becomes 12 x 6.
				return child.DesiredSize.Ceiling().Add(1,1);
			}
			else {
				return new Size();
			}
		}
		/// <summary>
		/// Sets position of child pixel-aware by calculating the differences between desired
		/// pixel pos and the real pos and so on.
		/// </summary>
		/// <param name="arrangeSize">The size the child has to get</param>
		/// <returns>The arranged size of the decorator</returns>
		protected override Size ArrangeOverride(Size arrangeSize) {
			var child = (UIElement) Child;
			if (child != null) {
				if (UseLayoutRounding) 
					return base.ArrangeOverride(arrangeSize);

				Size childDesiredSize = child.DesiredSize;
				// The child's size is rounded up and then shifted by the fractional compensation.
				var finalRect = new Rect(childDesiredSize.Ceiling()).OffsetBy(compensation);
				var frameworkElement = child as FrameworkElement;
				if (frameworkElement != null) {
					CalcAlignment(ref finalRect, arrangeSize, childDesiredSize, frameworkElement);
				}
				child.Arrange(finalRect);
			}
			return arrangeSize;
		}

		/// <summary>
		/// Initiates updating the pixel-aware compensating for undesired pixel positions.
		/// </summary>
		/// <param name="sender">Source object which causes the event</param>
		/// <param name="e">Arguments of the LayoutUpdated event</param>
		private void self_LayoutUpdated(object sender, EventArgs e) {
			// Gives the decorator's origin in window coordinates, whose fractional part is the
			// misalignment from whole pixels.
			Point offset = TranslatePoint(nullPoint, Window.GetWindow(this));

			Vector newCompensation = Compensation(offset.FloorRest());

			// The tolerance prevents an endless arrange and layout-updated loop caused by tiny
			// floating-point differences.
			if (!newCompensation.IsWithinTolerance(compensation, 0.01)) {
				compensation = newCompensation;
				InvalidateArrange();
			}
		}
		/// <summary>
		/// Calculates the alignment of the element inside of the parent element pixel-aware.
		/// </summary>
		/// <param name="finalRect">The final rectangle for the parent element</param>
		/// <param name="arrangeSize">The size to arrange in the current place</param>
		/// <param name="desiredSize">The size desired by the child</param>
		/// <param name="frameworkElement">Current FrameworkElement</param>
		private static void CalcAlignment (ref Rect finalRect, Size arrangeSize, Size desiredSize, FrameworkElement frameworkElement) {
			switch (frameworkElement.HorizontalAlignment) {
			case HorizontalAlignment.Center:
				// Floor keeps the offset a whole number, so centring does not reintroduce
				// fractional positions.
				finalRect.X += Math.Floor((arrangeSize.Width - desiredSize.Width) / 2.0d);
				break;
			case HorizontalAlignment.Right:
				finalRect.X += Math.Floor(arrangeSize.Width - desiredSize.Width);
				break;
			case HorizontalAlignment.Stretch:
				// One pixel is subtracted to stay inside the extra pixel added in MeasureOverride;
				// the width never goes below zero.
				finalRect.Width = Math.Max(0, Math.Floor(arrangeSize.Width - 1));
				break;
			case HorizontalAlignment.Left:
				break;
			default:
				Trace.Fail("Invalid alignment for pixel snapper");
				break;
			}
			switch (frameworkElement.VerticalAlignment) {
			case VerticalAlignment.Center:
				finalRect.Y += Math.Floor((arrangeSize.Height - desiredSize.Height) / 2.0d);
				return;
			case VerticalAlignment.Bottom:
				finalRect.Y += Math.Floor(arrangeSize.Height - desiredSize.Height);
				return;
			case VerticalAlignment.Stretch:
				finalRect.Height = Math.Max(0, Math.Floor(arrangeSize.Height - 1.0d));
				return;
			case VerticalAlignment.Top:
				break;
			default:
				Trace.Fail("Invalid alignment for pixel snapper");
				break;
			}
		}
		/// <summary>
		/// Calculates compensation values for pixel-aware alignment of an element.
		/// </summary>
		/// <param name="value">Point for which values should be calculated</param>
		/// <returns>Calculated pixel-aware values for the given point</returns>
	    private static Vector Compensation(Point value) {
			// Moves the child to the next whole pixel; for example a fractional rest of 0.3 gives
			// 0.7, and 0 gives 0.
			var result = new Vector(-value.X, -value.Y);

			if (value.X > 0)
				result.X += 1;
			if (value.Y > 0)
				result.Y += 1;
			return result;
	    }
	}
}
