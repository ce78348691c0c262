/*
 * Creates the single event listener with the usage-statistics filter and a debug-log logger. The
 * filter is set before Initialize, so it applies during registration.
 */
namespace Ellemex.Framework.UXLibrary.Helper
{
    public class UsageStatisticsEventsListener : EventsListener
    {
        public UsageStatisticsEventsListener(int componentId)
        {
            Filter = new UserStatisticsEventsFilter();
            Loggers.Add(new LoggerEventsLogger(componentId));
            Initialize();
        }
    }
}
