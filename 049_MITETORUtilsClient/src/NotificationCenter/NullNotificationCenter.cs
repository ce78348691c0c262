/*
 * A do-nothing notification center: every member ignores its arguments and IsNull reports true.
 * NotificationCenter.SafeGet returns one in place of a null center, so callers can observe and
 * post without null checks.
 */
using System.Collections.Generic;
using MITETOR.Utils.Client.NotificationCenter.Interfaces;

namespace MITETOR.Utils.Client.NotificationCenter
{
    public class NullNotificationCenter : INotificationCenter, INullObject
    {
        public void Observe(IObserver observer, string notificationName, string notifierId, NotificationCallback callback)
        {
        }

        public void StopObserving(IObserver observer, string notificationName, string notifierId)
        {
        }

        public void StopObserving(IObserver observer)
        {
        }

        /// <summary>
        /// Posted notifications are dropped, so no callback ever runs through this center.
        /// </summary>
        public void Post(INotifier notifier, string notificationName, IDictionary<string, object> data, bool instantPost)
        {
        }

        public void Post(INotifier notifier, string notificationName, IDictionary<string, object> data = null)
        {
        }


        #region INullObject Members

        public bool IsNull()
        {
            return true;
        }

        #endregion

    }
}
