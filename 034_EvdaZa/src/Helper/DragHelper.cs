/*
 * Turns left-button presses, moves and releases on one element into BeginDrag, Dragged and EndDrag
 * events, using mouse capture to decide whether a drag is in progress. A press records the start
 * point and captures the mouse; moves report their offsets while the capture lasts; a release ends
 * the drag. Unloading detaches every handler, so the helper does nothing afterwards, even if the
 * element loads again.
 */
namespace EvdaZa.Helper {
	using System;
	using System.Windows;
	using System.Windows.Input;

	/// <summary>Simplifies drag implementation.</summary>
	public class DragHelper
	{
		private Point initialMousePosition;
		private Point lastMousePosition;
		private FrameworkElement targetElement;

		/// <summary>Initializes a new instance of the <see cref="DragHelper"/> class.</summary>
		/// <param name="targetElement">The <see cref="UIElement"/> which received the mouse events.</param>
		public DragHelper(FrameworkElement targetElement)
		{
			if (targetElement == null) {
				throw new ArgumentNullException("targetElement");
			}

			this.targetElement = targetElement;
			// Subscribing here means one helper per element; a second helper on the same element
			// would raise its own events as well.
			targetElement.MouseLeftButtonDown += this.targetElement_MouseLeftButtonDown;
			targetElement.MouseLeftButtonUp += this.targetElement_MouseLeftButtonUp;
			targetElement.MouseMove += this.targetElement_MouseMove;
			targetElement.Unloaded += this.targetElement_Unloaded;
		}

		/// <summary>Occurs when a drag and drop operation is started.</summary>
		public event EventHandler BeginDrag;

		/// <summary>Occurs when the mouse is moved at least once during a drag operation.</summary>
		public event EventHandler<DragHelperEventArgs> Dragged;

		/// <summary>Occurs when a drag and drop operation is finished.</summary>
		public event EventHandler EndDrag;

		private void targetElement_Unloaded(object sender, RoutedEventArgs e)
		{
			targetElement.MouseLeftButtonDown -= this.targetElement_MouseLeftButtonDown;
			targetElement.MouseLeftButtonUp -= this.targetElement_MouseLeftButtonUp;
			targetElement.MouseMove -= this.targetElement_MouseMove;
			targetElement.Unloaded -= this.targetElement_Unloaded;

			// Dropping the reference lets the element be freed; any later call on this helper
			// would find it null.
			targetElement = null;
		}

		private void targetElement_MouseMove(object sender, MouseEventArgs e)
		{
			if (Mouse.Captured == targetElement) {
				var position = e.GetPosition(targetElement);
				// Moves that leave the position unchanged raise nothing. After a press at (10,10),
				// moves to (15,12) and then (20,20) give LastMove (5,8) and TotalMove (10,10) on
				// the second event.
				if (lastMousePosition != position) {
					if (this.Dragged != null) {
						var arguments = new DragHelperEventArgs
										   {
											   LastMove = position - lastMousePosition,
											   TotalMove = position - initialMousePosition,
											   MouseEventArgs = e,
											   TargetElement = targetElement,
										   };

						this.Dragged(this, arguments);
					}

					// Updated even with no subscribers, so LastMove stays correct if a handler is
					// added during a drag.
					lastMousePosition = position;
				}
			}
		}

		private void targetElement_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
		{
			if (Mouse.Captured == targetElement) {
				// Capture is released before EndDrag is raised, so handlers see the drag as
				// already finished.
				targetElement.ReleaseMouseCapture();
				if (this.EndDrag != null) {
					this.EndDrag(this, EventArgs.Empty);
				}
			}
		}

		private void targetElement_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
		{
			lastMousePosition = initialMousePosition = e.GetPosition(targetElement);
			// BeginDrag is raised only if capture succeeded, so every later move and release for
			// this drag depends on holding the capture.
			if (targetElement.CaptureMouse()) {
				if (this.BeginDrag != null) {
					this.BeginDrag(this, EventArgs.Empty);
				}
			}
		}
	}
}
