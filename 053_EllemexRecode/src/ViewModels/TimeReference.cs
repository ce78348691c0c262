using System;

namespace Ellemex.Recode.ViewModels
{
    /// <summary>
    /// A span of time (of a media file or of the output timeline).
    /// </summary>
    public class TimeReference
    {
        public TimeReference(TimeSpan startTime, TimeSpan stopTime)
        {
            StartTime = startTime;
            StopTime = stopTime;
        }

        public TimeSpan StartTime { get; private set; }

        public TimeSpan StopTime { get; private set; }
    }
}
