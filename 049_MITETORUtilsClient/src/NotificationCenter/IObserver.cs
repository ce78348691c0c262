/*
 * Identifies a notification receiver by id and the notification center it registers with.
 */
using System;

namespace MITETOR.Utils.Client.NotificationCenter
{
    namespace Interfaces
    {
        public interface IObserver
        {
            INotificationCenter NotificationCenter { get; }
            string ObserverId { get; }
        }
    }
}
