/*
 * Keeps the content scroll position across a style change. OnStyleChanged saves the current
 * offsets, and OnApplyTemplate scrolls back to the saved values.
 */
using System.Windows;
using System.Windows.Controls;

namespace Ellemex.Framework.UXLibrary.Controls {
	/// <summary>
	/// ScrollViewer which keeps its scroll position when its style changes.
	/// </summary>
	public class UXScrollViewer : ScrollViewer {
		private double oldHorizontalOffset;
		private double oldVerticalOffset;

		protected override void OnStyleChanged (Style oldStyle, Style newStyle) {
			base.OnStyleChanged (oldStyle, newStyle);
			oldHorizontalOffset = ContentHorizontalOffset;
			oldVerticalOffset = ContentVerticalOffset;
		}

		/// <summary>
		/// Before any style change the saved offsets are 0, so the first template application
		/// scrolls to the origin.
		/// </summary>
		public override void OnApplyTemplate () {
			base.OnApplyTemplate ();
			ScrollToHorizontalOffset (oldHorizontalOffset);
			ScrollToVerticalOffset (oldVerticalOffset);
		}
	}
}
