/*
 * Callback signature invoked for a posted notification, receiving its name, sender and data
 * dictionary.
 */
using System.Collections.Generic;

namespace MITETOR.Utils.Client.NotificationCenter
{
    using Interfaces;

    public delegate void NotificationCallback(string notificationName, INotifier notifier, IDictionary<string, object> data);
}
