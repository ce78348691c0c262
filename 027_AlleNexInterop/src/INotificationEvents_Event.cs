using System.Runtime.InteropServices;

namespace AlleNex.Interop
{
    /// <summary>
    /// Managed event view of INotificationEvents. It declares no event members: INotificationEvents_EventProvider
    /// supplies add_/remove_ as plain methods.
    /// </summary>
    [ComEventInterface(typeof(INotificationEvents), typeof(INotificationEvents_EventProvider))]
    [TypeLibType(TypeLibTypeFlags.FHidden)]
    [ComVisible(false)]
    public interface INotificationEvents_Event
    {
    }
}
