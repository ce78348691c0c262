/*
 * Creatable COM class: `new` creates the native object by the class GUID, and the runtime routes
 * every extern member to the matching method of its COM interfaces. Properties and collections are
 * read or written by instance-manager enum keys. Three methods check for core, agent and client
 * windows, and others launch an agent or show or shut down a core by name. A one-byte shut-data
 * value moves in both directions, and two event source interfaces are declared so .NET handlers
 * can subscribe.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace RenviDor
{
    /// <summary>
    /// The event source names below form one null-separated string ended by a double null, and each
    /// name must resolve to an interface type.
    /// </summary>
    [ComImport]
    [Guid("F433A195-8A60-42ED-8D12-E0BD0B7965C1")]
    [TypeLibType(TypeLibTypeFlags.FCanCreate)]
    [ClassInterface(ClassInterfaceType.None)]
    [ComSourceInterfaces("RenviDor._IInstanceManagerEvents\0RenviDor._IInstanceManagerEvents2\0\0")]
    public class InstanceManagerClass : IInstanceManager, InstanceManager, _IInstanceManagerEvents_Event, IHideWindowManager, _IInstanceManagerEvents2_Event
    {
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1)]
        [return: MarshalAs(UnmanagedType.Struct)]
        public virtual extern object GetProperty([In] NB_INSTANCE_MANAGER_PROPERTY_TYPE eType);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(2)]
        public virtual extern void SetProperty([In] NB_INSTANCE_MANAGER_PROPERTY_TYPE eType, [In][MarshalAs(UnmanagedType.Struct)] object vValue);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(3)]
        [return: MarshalAs(UnmanagedType.IUnknown)]
        public virtual extern object GetCollection([In] NB_INSTANCE_MANAGER_COLLECTION_TYPE eType);

        /// <summary>
        /// UnmanagedType.Error marks the int result as an SCODE error value rather than a plain
        /// integer.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.Error)]
        public virtual extern int IsCoreWindowExist();

        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.Error)]
        public virtual extern int IsAgentWindowExist();

        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.Error)]
        public virtual extern int IsClientWindowExist();

        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.Struct)]
        public virtual extern object GetNBCoreWindowExistNameProgressList();

        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern bool ShowCurRuningNBCore([In][MarshalAs(UnmanagedType.BStr)] string pValue);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.Error)]
        public virtual extern int LaunchNBAgentApp();

        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void SetShutData([In] byte pResult);

        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern byte GetShutData();

        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern bool ShutDownNamedRunningNBCore([In][MarshalAs(UnmanagedType.BStr)] string pValue);
    }
}
