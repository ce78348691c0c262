namespace NBBridgeLib
{
    using System.Runtime.InteropServices;

    /// <summary>
    /// Managed event view of _INBBridgeEvents. It declares no event members:
    /// _INBBridgeEvents_EventProvider supplies add_/remove_ as plain methods.
    /// </summary>
    [ComEventInterface(typeof(_INBBridgeEvents), typeof(_INBBridgeEvents_EventProvider))]
    [TypeLibType(TypeLibTypeFlags.FHidden)]
    [ComVisible(false)]
    public interface _INBBridgeEvents_Event
    {
    }
}
