/*
 * Event data for one log message: the sending job's id, a priority and the message text.
 */
using System;

namespace Ellemex.Recode.CommonContracts
{
	/// <summary>
	/// Implicit values run from 0 for trace to 5 for fatal.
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

    public class EventArgsLogging : EventArgs
    {
        public string JobId { get; set; }
        public MessagePriority Priority { get; set; }
        public string LogMessage { get; set; }
    }
}
