using System.Runtime.InteropServices;

namespace AlleNex.Interop
{
    /// <summary>
    /// Managed event view of IAutoUpdateEvents2. It declares no event members: IAutoUpdateEvents2_EventProvider
    /// supplies add_/remove_ as plain methods.
    /// </summary>
    [ComEventInterface(typeof(IAutoUpdateEvents2), typeof(IAutoUpdateEvents2_EventProvider))]
    [TypeLibType(TypeLibTypeFlags.FHidden)]
    [ComVisible(false)]
    public interface IAutoUpdateEvents2_Event
    {
    }
}
