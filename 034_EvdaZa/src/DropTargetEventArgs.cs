using System;
using System.Windows;

namespace EvdaZa
{
	/// <summary>
	/// Tells the DropTargetChanged listeners which drop target the drag has reached.
	/// </summary>
	public class DropTargetEventArgs : EventArgs
	{
		public IDropTarget DropTarget { get; set; }
		public DragEventArgs DragArgs { get; set; }
	}
}
