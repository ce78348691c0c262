namespace EvdaZa.Helper {
	using System;
	using System.Windows;
	using System.Windows.Input;

	/// <summary>
	///     The <see cref="DragHelperEventArgs" /> are passed when the Dragged method is invoked.
	/// </summary>
	public class DragHelperEventArgs : EventArgs
	{
		/// <summary>Gets or sets the Vector by which the mouse has moved since the last <see cref="DragHelper.Dragged" />.</summary>
		public Vector LastMove { get; set; }

		/// <summary>
		///     Gets or sets the Vector by which the mouse has moved since the the start of the drag.
		/// </summary>
		public Vector TotalMove { get; set; }

		/// <summary>
		///     Gets or sets the <see cref="MouseEventArgs" /> of the event which caused the Dragged invokation.
		/// </summary>
		public MouseEventArgs MouseEventArgs { get; set; }

		/// <summary>Gets or sets The <see cref="UIElement" /> on which the drag is performed.</summary>
		public FrameworkElement TargetElement { get; set; }
	}
}
