using System.Runtime.InteropServices;

namespace AlleNex.Interop
{
    /// <summary>
    /// Coclass interface: the notification source returned by the auto-update service.
    /// It adds no members and carries the IID of INotificationProvider; CoClass lets new create NotificationProviderClass.
    /// </summary>
    [ComImport]
    [Guid("D1642F6F-8F57-47A2-AF2B-69143F1BDD4B")]
    [CoClass(typeof(NotificationProviderClass))]
    public interface NotificationProvider : INotificationProvider, INotificationEvents_Event
    {
    }
}
