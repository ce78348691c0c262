using System;
using System.Text;
using System.Windows;

namespace Ellemex.Framework.UXLibrary.Helper
{
    /// <summary>
    /// Prints an event as "event;sender type;id": the id is the sender's usage statistics id (from
    /// <see cref="IUsageStatisticsInfo"/> or the EventsListener attached property), else its Name.
    /// The UIEventId is the one named like the routed event, else Unknown.
    /// </summary>
    public class UserStatisticsEventsPrinter : IEventsPrinter
    {
        public UIEventId Print(object sender, RoutedEventArgs evt, out StringBuilder eventData)
        {
            string eventName = evt.RoutedEvent != null ? evt.RoutedEvent.Name : "";

            string id = null;
            var info = sender as IUsageStatisticsInfo;
            if (info != null)
                id = info.UsageStatisticsId;
            var d = sender as DependencyObject;
            if (id == null && d != null)
                id = EventsListener.GetUserStatisticsId(d);
            var fe = sender as FrameworkElement;
            if (string.IsNullOrEmpty(id) && fe != null)
                id = fe.Name;

            eventData = new StringBuilder();
            eventData.Append(eventName).Append(';')
                .Append(sender != null ? sender.GetType().Name : "").Append(';')
                .Append(id);

            UIEventId eventId;
            if (!Enum.TryParse(eventName, false, out eventId) || !Enum.IsDefined(typeof(UIEventId), eventId))
                eventId = UIEventId.Unknown;
            return eventId;
        }
    }
}
