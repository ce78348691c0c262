/*
 * Converts a notification's data dictionary into an object of a type with a parameterless
 * constructor.
 */
using System.Collections.Generic;

namespace MITETOR.Utils.Client.NotificationCenter
{
    namespace Interfaces
    {
        public interface INotificationDataConverter
        {
            T ConvertNotificationData<T>(IDictionary<string, object> data) where T : new();
        }
    }
}
