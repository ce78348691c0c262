using System.Runtime.InteropServices;

namespace AlleNex.Interop
{
    /// <summary>
    /// Managed event view of INotificationEvents2. It declares no event members: INotificationEvents2_EventProvider
    /// supplies add_/remove_ as plain methods.
    /// </summary>
    [ComEventInterface(typeof(INotificationEvents2), typeof(INotificationEvents2_EventProvider))]
    [TypeLibType(TypeLibTypeFlags.FHidden)]
    [ComVisible(false)]
    public interface INotificationEvents2_Event
    {
    }
}
