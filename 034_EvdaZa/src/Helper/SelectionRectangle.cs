using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;

namespace EvdaZa.Helper
{
	/// <summary>
	/// Rubber-band selection over a panel: a press starts it, dragging spans a rectangle from the
	/// pressed corner to the mouse, shown with DataTemplate in the adorner layer, and each change
	/// is passed to the panel as new and previous rectangle in viewport coordinates. Dragging
	/// above or below the visible area scrolls; the pressed corner moves with the content.
	/// </summary>
	public class SelectionRectangle
	{
		private ISelectionRectangleSupport support;
		private FrameworkElement content;
		private RectangleAdorner adorner;
		private bool isSelecting;
		/// <summary>
		/// The pressed corner in item space, i.e. viewport point plus the scroll offset then.
		/// </summary>
		private Point firstCorner;
		private Vector offset;
		private Point lastMousePosition;
		private Rect lastRectangle = Rect.Empty;

		public DataTemplate DataTemplate { get; set; }

		public void Initialize(ISelectionRectangleSupport selectionSupport)
		{
			if (selectionSupport == null)
				throw new ArgumentNullException("selectionSupport");

			EndSelection();
			support = selectionSupport;
		}

		/// <summary>
		/// Starts a selection at a point of the content; without Ctrl or Shift the previous
		/// selection is cleared first.
		/// </summary>
		public void BeginSelection(Point position, Vector scrollOffset)
		{
			if (support == null || support.Content == null)
				return;

			EndSelection();
			content = support.Content;
			offset = scrollOffset;
			firstCorner = position + scrollOffset;
			lastMousePosition = position;
			lastRectangle = Rect.Empty;

			if ((Keyboard.Modifiers & (ModifierKeys.Control | ModifierKeys.Shift)) == ModifierKeys.None)
				support.ClearSelection();

			content.MouseMove += Content_MouseMove;
			content.MouseLeftButtonUp += Content_MouseLeftButtonUp;
			content.LostMouseCapture += Content_LostMouseCapture;
			isSelecting = true;
			content.CaptureMouse();
		}

		/// <summary>
		/// Called when the content scrolls; keeps the pressed corner on the same item.
		/// </summary>
		public void ShiftFirstSelectedCorner(Vector scrollOffset)
		{
			offset = scrollOffset;
			if (isSelecting)
				UpdateRectangle();
		}

		private void Content_MouseMove(object sender, MouseEventArgs e)
		{
			lastMousePosition = e.GetPosition(content);

			if (lastMousePosition.Y < 0)
				support.StartScrolling(new Vector(0, -1));
			else if (lastMousePosition.Y > support.VisibleHeight)
				support.StartScrolling(new Vector(0, 1));
			else
				support.StopScrolling();

			UpdateRectangle();
		}

		private void Content_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
		{
			EndSelection();
		}

		private void Content_LostMouseCapture(object sender, MouseEventArgs e)
		{
			EndSelection();
		}

		private void UpdateRectangle()
		{
			var rectangle = new Rect(firstCorner - offset, lastMousePosition);
			support.UpdateSelection(rectangle, lastRectangle);
			lastRectangle = rectangle;

			if (adorner == null)
			{
				var layer = AdornerLayer.GetAdornerLayer(content);
				if (layer != null)
					adorner = new RectangleAdorner(content, layer, DataTemplate);
			}
			if (adorner != null)
				adorner.SetRectangle(rectangle);
		}

		private void EndSelection()
		{
			if (!isSelecting)
				return;

			isSelecting = false;
			content.MouseMove -= Content_MouseMove;
			content.MouseLeftButtonUp -= Content_MouseLeftButtonUp;
			content.LostMouseCapture -= Content_LostMouseCapture;
			if (content.IsMouseCaptured)
				content.ReleaseMouseCapture();
			support.StopScrolling();
			if (adorner != null)
			{
				adorner.Detach();
				adorner = null;
			}
			content = null;
		}

		/// <summary>
		/// Shows the rectangle with the template (whose data context is the Rect), or as a
		/// translucent highlight when there is no template.
		/// </summary>
		private sealed class RectangleAdorner : Adorner
		{
			private readonly AdornerLayer layer;
			private readonly ContentPresenter presenter;
			private Rect rectangle;

			public RectangleAdorner(UIElement adornedElement, AdornerLayer layer, DataTemplate template)
				: base(adornedElement)
			{
				this.layer = layer;
				IsHitTestVisible = false;
				if (template != null)
				{
					presenter = new ContentPresenter { ContentTemplate = template };
					AddVisualChild(presenter);
				}
				layer.Add(this);
			}

			public void SetRectangle(Rect value)
			{
				rectangle = value;
				if (presenter != null)
				{
					presenter.Content = value;
					InvalidateArrange();
				}
				else
				{
					InvalidateVisual();
				}
			}

			public void Detach()
			{
				layer.Remove(this);
			}

			protected override int VisualChildrenCount
			{
				get { return presenter == null ? 0 : 1; }
			}

			protected override Visual GetVisualChild(int index)
			{
				return presenter;
			}

			protected override Size ArrangeOverride(Size finalSize)
			{
				if (presenter != null)
					presenter.Arrange(rectangle);
				return finalSize;
			}

			protected override void OnRender(DrawingContext drawingContext)
			{
				if (presenter == null && !rectangle.IsEmpty)
				{
					var fill = new SolidColorBrush(SystemColors.HighlightColor) { Opacity = 0.3 };
					drawingContext.DrawRectangle(fill, new Pen(SystemColors.HighlightBrush, 1), rectangle);
				}
			}
		}
	}
}
