/*
 * A usage-statistics logger whose sink writes only the printed event text to the debug log and
 * leaves out the event id.
 */
using System.Windows;
using Ellemex.Framework.Toolkit;

namespace Ellemex.Framework.UXLibrary.Helper
{
    public class OnlineServicesEventsLogger : UsageStatisticsEventsLogger
    {
        public OnlineServicesEventsLogger(int componentId)
            : base(componentId)
        {
        }

        public override void Log(UIEventId eventId, string eventData)
        {
            Logger.Debug(eventData);
        }
    }
}
