using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;

namespace EvdaZa
{
	/// <summary>
	/// Shows the dragged items, rendered with the drag and drop template, half transparent at
	/// the mouse position over the adorned element.
	/// </summary>
	public class DraggedAdorner : Adorner
	{
		private readonly ContentPresenter contentPresenter;
		private readonly AdornerLayer adornerLayer;
		private double left;
		private double top;

		public DraggedAdorner(object dragDropData, DataTemplate dragDropTemplate, UIElement adornedElement, AdornerLayer adornerLayer)
			: base(adornedElement)
		{
			if (adornerLayer == null)
				throw new ArgumentNullException("adornerLayer");

			this.adornerLayer = adornerLayer;
			contentPresenter = new ContentPresenter
			{
				Content = dragDropData,
				ContentTemplate = dragDropTemplate,
				Opacity = 0.7
			};
			AddVisualChild(contentPresenter);
			// The preview must not become the drop target under the mouse.
			IsHitTestVisible = false;
			adornerLayer.Add(this);
		}

		/// <summary>
		/// Moves the preview to a position relative to the adorned element.
		/// </summary>
		public void SetPosition(double left, double top)
		{
			this.left = left;
			this.top = top;
			adornerLayer.Update(AdornedElement);
		}

		public void Detach()
		{
			adornerLayer.Remove(this);
		}

		protected override Size MeasureOverride(Size constraint)
		{
			contentPresenter.Measure(constraint);
			return contentPresenter.DesiredSize;
		}

		protected override Size ArrangeOverride(Size finalSize)
		{
			contentPresenter.Arrange(new Rect(finalSize));
			return finalSize;
		}

		protected override Visual GetVisualChild(int index)
		{
			return contentPresenter;
		}

		protected override int VisualChildrenCount
		{
			get { return 1; }
		}

		public override GeneralTransform GetDesiredTransform(GeneralTransform transform)
		{
			var result = new GeneralTransformGroup();
			result.Children.Add(base.GetDesiredTransform(transform));
			result.Children.Add(new TranslateTransform(left, top));
			return result;
		}
	}
}
