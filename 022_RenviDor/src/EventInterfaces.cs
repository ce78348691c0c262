/*
 * Marks each engine event source interface as a managed event view, naming the source interface
 * and the provider class that hooks sinks up through COM connection points when a caller adds or
 * removes a handler. FHidden and ComVisible(false) keep these views out of browsing tools and out
 * of any type library exported from this assembly.
 */
using System.Runtime.InteropServices;

namespace RenviDor
{
    /// <summary>
    /// Managed event views of the engine's event interfaces. They declare no event members: each
    /// X_EventProvider supplies add_/remove_ as plain methods.
    /// </summary>
    [ComEventInterface(typeof(_IZenraRioEvents), typeof(_IZenraRioEvents_EventProvider)), TypeLibType(TypeLibTypeFlags.FHidden), ComVisible(false)]
    public interface _IZenraRioEvents_Event
    {
    }

    [ComEventInterface(typeof(_IHistoryListEvents), typeof(_IHistoryListEvents_EventProvider)), TypeLibType(TypeLibTypeFlags.FHidden), ComVisible(false)]
    public interface _IHistoryListEvents_Event
    {
    }

    [ComEventInterface(typeof(_IInstanceManagerEvents), typeof(_IInstanceManagerEvents_EventProvider)), TypeLibType(TypeLibTypeFlags.FHidden), ComVisible(false)]
    public interface _IInstanceManagerEvents_Event
    {
    }

    /// <summary>
    /// The Events2 view names its own source and provider; it is not a base of InstanceManager in
    /// CoClassInterfaces.cs, so handlers for it are attached through a cast to this interface.
    /// </summary>
    [ComEventInterface(typeof(_IInstanceManagerEvents2), typeof(_IInstanceManagerEvents2_EventProvider)), TypeLibType(TypeLibTypeFlags.FHidden), ComVisible(false)]
    public interface _IInstanceManagerEvents2_Event
    {
    }

    [ComEventInterface(typeof(_INBJobEvents), typeof(_INBJobEvents_EventProvider)), TypeLibType(TypeLibTypeFlags.FHidden), ComVisible(false)]
    public interface _INBJobEvents_Event
    {
    }

    [ComEventInterface(typeof(_INBRemoteHostEvents), typeof(_INBRemoteHostEvents_EventProvider)), TypeLibType(TypeLibTypeFlags.FHidden), ComVisible(false)]
    public interface _INBRemoteHostEvents_Event
    {
    }
}
