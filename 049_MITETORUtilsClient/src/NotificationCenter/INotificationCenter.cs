/*
 * Declares a notification hub where observers register a callback per notification name and
 * notifier id, notifiers post named notifications with optional data, and observers unregister one
 * registration or all of theirs.
 */
using System.Collections.Generic;

namespace MITETOR.Utils.Client.NotificationCenter
{
    namespace Interfaces
    {
        public interface INotificationCenter : INullObject
        {   
            void Observe(IObserver observer, string notificationName, string notifierId, NotificationCallback callback);
            void StopObserving(IObserver observer, string notificationName, string notifierId);
            void StopObserving(IObserver observer);
            void Post(INotifier notifier, string notificationName, IDictionary<string, object> data, bool instantPost);
            void Post(INotifier notifier, string notificationName, IDictionary<string, object> data = null);
        }
    }
}
