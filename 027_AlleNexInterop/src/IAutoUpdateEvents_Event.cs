using System.Runtime.InteropServices;

namespace AlleNex.Interop
{
    /// <summary>
    /// Managed event view of IAutoUpdateEvents. It declares no event members: IAutoUpdateEvents_EventProvider
    /// supplies add_/remove_ as plain methods.
    /// </summary>
    [ComEventInterface(typeof(IAutoUpdateEvents), typeof(IAutoUpdateEvents_EventProvider))]
    [TypeLibType(TypeLibTypeFlags.FHidden)]
    [ComVisible(false)]
    public interface IAutoUpdateEvents_Event
    {
    }
}
