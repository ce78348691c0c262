// Note: do not add any priorities here without adding them in MessagePriorityHelper.cpp
// PRIO_TRACE is not used for displaying any messages on release
namespace Ellemex.Framework.Burn.ViewModel
{
	/// <summary>
	/// Ordered from least to most severe.
	/// </summary>
	public enum MessagePriority
	{
		PRIO_TRACE,
		PRIO_DEBUG,
		PRIO_INFO,
		PRIO_WARNING,
		PRIO_ERROR,
		PRIO_FATAL
	}
}
