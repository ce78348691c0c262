using System;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Media;

namespace EvdaZa
{
	/// <summary>
	/// Marks the adorned item container itself as the drop target: dropped items go into its
	/// content rather than before or after it, so a frame is drawn around the whole element.
	/// </summary>
	public class InsertionAdornerContent : InsertionAdorner
	{
		protected InsertionAdornerContent(bool isSeparatorHorizontal, bool isInFirstHalf, UIElement adornedElement, AdornerLayer adornerLayer)
			: base(isSeparatorHorizontal, isInFirstHalf, adornedElement, adornerLayer)
		{
		}

		public static new InsertionAdorner Create(bool isSeparatorHorizontal, bool isInFirstHalf, UIElement adornedElement, AdornerLayer adornerLayer)
		{
			return new InsertionAdornerContent(isSeparatorHorizontal, isInFirstHalf, adornedElement, adornerLayer);
		}

		protected override void OnRender(DrawingContext drawingContext)
		{
			if (drawingContext == null)
				throw new ArgumentNullException("drawingContext");

			// Inset by half the pen width so the frame stays inside the element.
			double inset = Pen.Thickness / 2;
			Size size = AdornedElement.RenderSize;
			var frame = new Rect(inset, inset, Math.Max(0, size.Width - 2 * inset), Math.Max(0, size.Height - 2 * inset));
			drawingContext.DrawRectangle(null, Pen, frame);
		}
	}
}
