/*
 * Event data for job progress. The base carries the job id, name, type and subtype; one subclass
 * adds a state change and the other adds a numeric progress value.
 */
using System;

namespace Ellemex.Recode.CommonContracts
{
    public enum ProgressType
    {
        Unknown,
        Import,
        DeepAnalysis,
        Recode
    }

    public enum ProgressSubType
    {
        Unknown,
        Analysis
    }

    /// <summary>
    /// Unknown is value 0, so a new EventArgsProgressState reports Unknown until State is set.
    /// </summary>
    public enum ProgressState
    {
        Unknown,
        Started,
        Finished,
        Aborted,
        Failed
    }

    /// <summary>
    /// Base class for all ProgressEventArgs classes.
    /// </summary>
    public class EventArgsProgressBase : EventArgs
    {
        /// <summary>
        /// Unique id of the sender job.
        /// </summary>
        public string JobId { get; set; }
        public string Name { get; set; }
        public ProgressType Type { get; set; }
        public ProgressSubType SubType { get; set; }
    }

    public class EventArgsProgressState : EventArgsProgressBase
    {
        public ProgressState State { get; set; }
    }

    public class EventArgsProgress : EventArgsProgressBase
    {
        /// <summary>
        /// The number is passed through as given; the code sets no range for it.
        /// </summary>
        public double Value { get; set; }
    }
}
