/*
 * Identifies a notification sender by id and the notification center it posts through.
 */
namespace MITETOR.Utils.Client.NotificationCenter
{
    namespace Interfaces
    {
        public interface INotifier
        {
            INotificationCenter NotificationCenter { get; }
            string NotifierId { get; }
        }
    }
}
