/*
 * Creatable COM remote-host object configured through VARIANT properties and IUnknown collections,
 * then driven by Execute with an operation code. The NB_REMOTE_HOST enums select properties,
 * collections and operations, and the runtime forwards each call to native code. One event source
 * interface is declared for .NET handlers.
 */
#pragma warning disable 1591

namespace RenviDor
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    using System.Runtime.InteropServices.ComTypes;

    [ComImport, Guid("86780CDE-AE10-48C2-AA18-008A8593819D"), ClassInterface(ClassInterfaceType.None)]
    [TypeLibType(TypeLibTypeFlags.FCanCreate)]
    [ComSourceInterfaces("RenviDor._INBRemoteHostEvents\0\0")]
    public class NBRemoteHostClass : INBRemoteHost, NBRemoteHost, _INBRemoteHostEvents_Event
    {
        // Methods
        [DispId(1)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void SetProperty([In] NB_REMOTE_HOST_PROPERTY_TYPE eType, [In, MarshalAs(UnmanagedType.Struct)] object vValue);
        [DispId(2)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        [return: MarshalAs(UnmanagedType.Struct)]
        public virtual extern object GetProperty([In] NB_REMOTE_HOST_PROPERTY_TYPE eType);
        /// <summary>
        /// The collection goes across as an IUnknown pointer, so any COM-visible object can be
        /// passed without a managed type check.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(3)]
        public virtual extern void SetCollection([In] NB_REMOTE_HOST_COLLECTION_TYPE eType, [In, MarshalAs(UnmanagedType.IUnknown)] object pCollection);
        [DispId(4)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        [return: MarshalAs(UnmanagedType.IUnknown)]
        public virtual extern object GetCollection([In] NB_REMOTE_HOST_COLLECTION_TYPE eType);
        /// <summary>
        /// Execute returns nothing; a failing HRESULT from the native call surfaces as a .NET
        /// exception.
        /// </summary>
        [DispId(5)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void Execute([In] NB_REMOTE_HOST_OPERATION_TYPE eType);
    
    }
}

#pragma warning restore 1591
