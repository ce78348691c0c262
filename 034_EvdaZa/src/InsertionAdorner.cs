using System;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Media;

namespace EvdaZa
{
	/// <summary>
	/// Paints an insertion marker before or after the adorned item container, to show where
	/// dropped items will be inserted.
	/// </summary>
	public class InsertionAdorner : Adorner
	{
		private static readonly Pen MarkerPen;
		private static readonly Geometry Triangle;

		private readonly bool isSeparatorHorizontal;
		private readonly AdornerLayer adornerLayer;

		static InsertionAdorner()
		{
			MarkerPen = new Pen(Brushes.Gray, 2);
			MarkerPen.Freeze();

			// A filled arrowhead pointing right from its tip at (5,0), 10 px tall.
			var figure = new PathFigure { StartPoint = new Point(5, 0), IsClosed = true };
			figure.Segments.Add(new LineSegment(new Point(0, -5), false));
			figure.Segments.Add(new LineSegment(new Point(0, 5), false));
			var triangle = new PathGeometry();
			triangle.Figures.Add(figure);
			triangle.Freeze();
			Triangle = triangle;
		}

		/// <summary>
		/// Adds itself to the layer; Detach takes it off again.
		/// </summary>
		protected InsertionAdorner(bool isSeparatorHorizontal, bool isInFirstHalf, UIElement adornedElement, AdornerLayer adornerLayer)
			: base(adornedElement)
		{
			if (adornerLayer == null)
				throw new ArgumentNullException("adornerLayer");

			this.isSeparatorHorizontal = isSeparatorHorizontal;
			IsInFirstHalf = isInFirstHalf;
			this.adornerLayer = adornerLayer;
			// The marker must not catch the drag events meant for the element under it.
			IsHitTestVisible = false;
			adornerLayer.Add(this);
		}

		public static InsertionAdorner Create(bool isSeparatorHorizontal, bool isInFirstHalf, UIElement adornedElement, AdornerLayer adornerLayer)
		{
			return new InsertionAdorner(isSeparatorHorizontal, isInFirstHalf, adornedElement, adornerLayer);
		}

		/// <summary>
		/// Whether the marker sits at the leading side (top or left) of the element.
		/// </summary>
		public bool IsInFirstHalf { get; set; }

		public void Detach()
		{
			adornerLayer.Remove(this);
		}

		protected static Pen Pen
		{
			get { return MarkerPen; }
		}

		/// <summary>
		/// Draws a line along the leading or trailing edge, extended by the element's margin so it
		/// lies in the gap between neighbouring items, with an arrowhead at each end.
		/// </summary>
		protected override void OnRender(DrawingContext drawingContext)
		{
			if (drawingContext == null)
				throw new ArgumentNullException("drawingContext");

			Size size = AdornedElement.RenderSize;
			var element = AdornedElement as FrameworkElement;
			Thickness margin = element != null ? element.Margin : new Thickness(0);

			Point start, end;
			if (isSeparatorHorizontal)
			{
				double y = IsInFirstHalf ? -margin.Top : size.Height + margin.Bottom;
				start = new Point(-margin.Left, y);
				end = new Point(size.Width + margin.Right, y);
			}
			else
			{
				double x = IsInFirstHalf ? -margin.Left : size.Width + margin.Right;
				start = new Point(x, -margin.Top);
				end = new Point(x, size.Height + margin.Bottom);
			}

			drawingContext.DrawLine(MarkerPen, start, end);
			DrawTriangle(drawingContext, start, isSeparatorHorizontal ? 0.0 : 90.0);
			DrawTriangle(drawingContext, end, isSeparatorHorizontal ? 180.0 : -90.0);
		}

		private static void DrawTriangle(DrawingContext drawingContext, Point origin, double angle)
		{
			// Rotated about its own tip first, then moved to the point.
			drawingContext.PushTransform(new TranslateTransform(origin.X, origin.Y));
			drawingContext.PushTransform(new RotateTransform(angle));
			drawingContext.DrawGeometry(MarkerPen.Brush, null, Triangle);
			drawingContext.Pop();
			drawingContext.Pop();
		}
	}
}
