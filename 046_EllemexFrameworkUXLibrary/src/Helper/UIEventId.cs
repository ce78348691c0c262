/*
 * Enumerates UI event kinds: mouse buttons, clicks, selection, text, tooltip, check-state and
 * focus changes.
 */
namespace Ellemex.Framework.UXLibrary.Helper
{
	public enum UIEventId
	{
		Unknown = 0,
		MouseLeftButtonDown,
		MouseLeftButtonUp,
		MouseRightButtonDown,
		MouseRightButtonUp,
		MouseMidButtonDown,
		Click,
		MouseDoubleClick,
		SelectionChanged,
		TextChanged,
		ContextMenuOpening,
		ToolTipOpening,
		ToolTipClosing,
		Selected,
		Unselected,
		ValueChanged,
		Checked,
		Indeterminate,
		Unchecked,
		LostFocus
	}
}
