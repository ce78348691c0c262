/*
 * Declares COM interop types for a native disk bridge and adapts its outgoing events to .NET
 * delegates. INBBridge and INBDrive are COM-imported dual interfaces: every call is dispatched to
 * the COM object by its DispId, and parameters are marshalled according to their attributes. The
 * event provider finds a connection point on the COM object the first time a handler is added.
 * Each added handler gets its own sink helper, registered through Advise. All adds and removes
 * lock the provider instance and share the connection point and the list of helpers.
 */
namespace NBBridgeLib
{
    using System;
    using System.Collections;
    using System.Reflection;
    using System.Runtime.InteropServices;
    using System.Runtime.InteropServices.ComTypes;
    using System.Runtime.CompilerServices;
    using System.Threading;

    /// <summary>
    /// ComImport with no method bodies means every member is supplied by the COM object behind the
    /// reference. FDual allows calls through the vtable or through IDispatch by DispId.
    /// </summary>
    [TypeLibType(TypeLibTypeFlags.FDispatchable | TypeLibTypeFlags.FNonExtensible | TypeLibTypeFlags.FDual), Guid("B5752009-CB73-4748-A3D6-9689DBAE4B52")]
    [ComImport]
    public interface INBBridge
    {
        /// <summary>
        /// The cache path is marshalled as a BSTR. No code shown here calls InitInterface before
        /// the other members.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(1)]
        void InitInterface([In, MarshalAs(UnmanagedType.BStr)] string bstrCachePath);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(2)]
        void UnInitInterface();
        /// <summary>
        /// The returned COM interface pointer is wrapped as NBDrive, a type defined elsewhere under
        /// that name.
        /// </summary>
        [DispId(3), MethodImpl(MethodImplOptions.InternalCall)][return: MarshalAs(UnmanagedType.Interface)]
        NBDrive CreateNBDrive();
        /// <summary>
        /// UnmanagedType.Struct on an object return means the native result is a VARIANT. The
        /// caller receives whatever managed type that VARIANT converts to, so it must test or cast
        /// the result.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(4)][return: MarshalAs(UnmanagedType.Struct)]
        object ExecuteQuery([In, MarshalAs(UnmanagedType.BStr)] string bstrQuery);
        [DispId(5), MethodImpl(MethodImplOptions.InternalCall)][return: MarshalAs(UnmanagedType.Interface)]
        NBTaskScheduler CreateNBTaskScheduler();
    }

    /// <summary>
    /// Declares the drive interface as a dual COM interface. The DispIds run without gaps from 1 to
    /// 0x1c, mixing decimal and hex literals.
    /// </summary>
    [TypeLibType(TypeLibTypeFlags.FDispatchable | TypeLibTypeFlags.FNonExtensible | TypeLibTypeFlags.FDual), Guid("85BB4EEA-01BD-4846-8D5D-C658F0B0E829")]
    [ComImport]
    public interface INBDrive
    {
        /// <summary>
        /// Passes the start LBA and length as 64-bit values and the disk number and desired access
        /// as 32-bit unsigned values, unchanged.
        /// </summary>
        [DispId(1), MethodImpl(MethodImplOptions.InternalCall)]
        void OpenPartition([In] long i64StartLBA, [In] long i64Length, [In] uint dwDiskNo, [In] uint dwDesiredAccess);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(2)]
        void OpenVolume([In, MarshalAs(UnmanagedType.BStr)] string bstrOsDrvName, [In] uint dwDesiredAccess);
        [DispId(3), MethodImpl(MethodImplOptions.InternalCall)]
        void OpenPhysicalDrive([In] uint dwDiskNo, [In] uint dwDesiredAccess);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(4)]
        void Lock();
        /// <summary>
        /// Declared void, so the only outcome a caller sees is a failing HRESULT, which the interop
        /// runtime raises as an exception. The same applies to DriveExists and Has8GBLimit.
        /// </summary>
        [DispId(5), MethodImpl(MethodImplOptions.InternalCall)]
        void IsDriveLocked();
        [MethodImpl(MethodImplOptions.InternalCall), DispId(6)]
        void UnLock();
        [MethodImpl(MethodImplOptions.InternalCall), DispId(7)]
        void LockDrive(int iDriveNo);
        [DispId(8), MethodImpl(MethodImplOptions.InternalCall)]
        void UnLockDrive(int iDriveNo);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(9)]
        void Flush();
        [MethodImpl(MethodImplOptions.InternalCall), DispId(10)]
        void Close();
        /// <summary>
        /// Takes a sector number and returns a 64-bit value. GetPos reads the position back with no
        /// argument.
        /// </summary>
        [DispId(11), MethodImpl(MethodImplOptions.InternalCall)]
        long SetPos([In] long i64SecNo);
        [DispId(12), MethodImpl(MethodImplOptions.InternalCall)]
        long GetPos();
        [DispId(13), MethodImpl(MethodImplOptions.InternalCall)]
        void DriveExists();
        [DispId(14), MethodImpl(MethodImplOptions.InternalCall)]
        void Has8GBLimit();
        [DispId(15), MethodImpl(MethodImplOptions.InternalCall)]
        long GetNumSectors();
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x10)]
        long GetStartSector();
        [DispId(0x11), MethodImpl(MethodImplOptions.InternalCall)]
        int GetDeviceNumber();
        [DispId(0x12), MethodImpl(MethodImplOptions.InternalCall)]
        uint GetSectorSize();
        [DispId(0x13), MethodImpl(MethodImplOptions.InternalCall)]
        void GetGeometry([In, Out] ref long pliCylinders, [In, Out] ref uint pdwHeads, [In, Out] ref uint pdwSectors);
        [DispId(20), MethodImpl(MethodImplOptions.InternalCall)]
        void GetDiskGeometry([In, Out] ref long pi64Cylinders, [In, Out] ref int peMediaType, [In, Out] ref uint pdwTracksPerCylinder, [In, Out] ref uint pdwSectorsPerTrack, [In, Out] ref uint pdwBytesPerSector, [In, Out] ref uint pdwHeads);
        /// <summary>
        /// The disk number is passed as an int, while the Open methods use uint for disk numbers.
        /// The result comes back as a BSTR string.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x15)][return: MarshalAs(UnmanagedType.BStr)]
        string GetPath([In] int iDiskNo);
        [DispId(0x16), MethodImpl(MethodImplOptions.InternalCall)]
        void GetDiskInfo([In] int iDiskNo, [MarshalAs(UnmanagedType.BStr), In, Out] ref string bstrDiskModel, [In, Out, MarshalAs(UnmanagedType.BStr)] ref string bstrDiskVendor);
        [DispId(0x17), MethodImpl(MethodImplOptions.InternalCall)]
        uint GetSectorsAfterGeom();
        [DispId(0x18), MethodImpl(MethodImplOptions.InternalCall)]
        void SetSectorsAfterGeom([In] uint dwSectorsAfterGeom);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x19)]
        void SetDeviceIOControlCode([In] uint dwIOControlCode);
        [DispId(0x1a), MethodImpl(MethodImplOptions.InternalCall)][return: MarshalAs(UnmanagedType.Struct)]
        object GetDiskExtentList();
        [DispId(0x1b), MethodImpl(MethodImplOptions.InternalCall)]
        void GetDiskInfoEx([In] int iDiskNo, [MarshalAs(UnmanagedType.BStr), In, Out] ref string bstrDiskSerialNo, [MarshalAs(UnmanagedType.BStr), In, Out] ref string bstrDiskModel, [MarshalAs(UnmanagedType.BStr), In, Out] ref string bstrDiskVendor);
        /// <summary>
        /// Unlike the other string inputs on this interface, the volume name is marshalled as
        /// LPWStr rather than BStr. The three outputs are BSTRs passed by ref.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x1c)]
        void GetDiskInfoExByVolumeName([MarshalAs(UnmanagedType.LPWStr), In] string bstrVolumeName, [In, Out, MarshalAs(UnmanagedType.BStr)] ref string bstrDiskSerialNo, [In, MarshalAs(UnmanagedType.BStr), Out] ref string bstrDiskModel, [MarshalAs(UnmanagedType.BStr), In, Out] ref string bstrDiskVendor);
    }

    /// <summary>
    /// Acts as the COM event sink passed to Advise. Every event method forwards to the delegate it
    /// holds, if any. The provider sets exactly one delegate per helper, so each helper relays only
    /// one event kind and silently ignores the others.
    /// </summary>
    [TypeLibType(TypeLibTypeFlags.FHidden), ClassInterface(ClassInterfaceType.None)]
    public sealed class _INBBridgeEvents_SinkHelper : _INBBridgeEvents
    {
        /// <summary>
        /// At most one of these five delegate fields is non-null for a given helper. The remove
        /// methods match handlers by comparing against the field for their own event.
        /// </summary>
        public _INBBridgeEvents_AddLogMsgEventHandler m_AddLogMsgDelegate;
        public _INBBridgeEvents_LoadStringEventHandler m_LoadStringDelegate;
        public _INBBridgeEvents_GetSizeStringEventHandler m_GetSizeStringDelegate;
        public _INBBridgeEvents_GetKBSizeStringEventHandler m_GetKBSizeStringDelegate;
        public _INBBridgeEvents_UpdateFileNameEventHandler m_UpdateFileNameDelegate;
        /// <summary>
        /// Holds the cookie returned by Advise. Unadvise needs this value to detach exactly this
        /// helper later.
        /// </summary>
        public int m_dwCookie;

        public void AddLogMsg(string message, string caption, int msgType)
        {
            if (this.m_AddLogMsgDelegate != null)
                this.m_AddLogMsgDelegate(message, caption, msgType);
        }

        /// <summary>
        /// The ref string from COM is handed to an out delegate, so the handler must assign it.
        /// With no handler, the text is left as the caller supplied it.
        /// </summary>
        public void LoadString(uint stringId, ref string text)
        {
            if (this.m_LoadStringDelegate != null)
                this.m_LoadStringDelegate(stringId, out text);
        }

        /// <summary>
        /// The size and the caller's string are passed straight to the handler, which may replace
        /// the string. The KB variant below follows the same path.
        /// </summary>
        public void GetSizeString(long size, ref string text)
        {
            if (this.m_GetSizeStringDelegate != null)
                this.m_GetSizeStringDelegate(size, ref text);
        }

        public void GetKBSizeString(long size, ref string text)
        {
            if (this.m_GetKBSizeStringDelegate != null)
                this.m_GetKBSizeStringDelegate(size, ref text);
        }

        public void UpdateFileName(string fileName)
        {
            if (this.m_UpdateFileNameDelegate != null)
                this.m_UpdateFileNameDelegate(fileName);
        }

        /// <summary>
        /// Only the provider in this assembly creates helpers. It assigns the cookie and one
        /// delegate after Advise succeeds.
        /// </summary>
        internal _INBBridgeEvents_SinkHelper()
        {
            this.m_dwCookie = 0;
            this.m_AddLogMsgDelegate = null;
            this.m_LoadStringDelegate = null;
            this.m_GetSizeStringDelegate = null;
            this.m_GetKBSizeStringDelegate = null;
            this.m_UpdateFileNameDelegate = null;
        }
    }

    internal sealed partial class _INBBridgeEvents_EventProvider : _INBBridgeEvents_Event, IDisposable
    {
        /// <summary>
        /// The container is held weakly, so the provider does not keep the COM object alive. Init
        /// reads Target each time a connection point is needed.
        /// </summary>
        private WeakReference m_wkConnectionPointContainer;
        /// <summary>
        /// Holds the active sink helpers. It is null before the first add and again after the last
        /// helper is removed; the remove methods check for that null.
        /// </summary>
        private ArrayList m_aEventSinkHelpers;
        /// <summary>
        /// Non-null exactly while at least one helper is advised. The add methods test this field
        /// to decide whether to call Init.
        /// </summary>
        private IConnectionPoint m_ConnectionPoint;

        /// <summary>
        /// The five add methods differ only in which delegate field they set. Each call advises a
        /// new helper, so adding the same handler twice registers two sinks, and the COM source
        /// then calls it twice.
        /// </summary>
        public void add_AddLogMsg(_INBBridgeEvents_AddLogMsgEventHandler handler)
        {
            bool lockTaken = false;
            try
            {
                // Locks this provider instance so concurrent adds and removes cannot interleave
                // Init, Advise and changes to the list. The lockTaken flag makes sure the finally
                // block releases the lock only if it was actually acquired.
                Monitor.Enter(this, ref lockTaken);
                if (null == this.m_ConnectionPoint)
                    this.Init();
                // A new helper is created for each handler rather than one shared sink. This lets
                // each handler be unadvised on its own by its cookie.
                _INBBridgeEvents_SinkHelper sinkHelper = new _INBBridgeEvents_SinkHelper();
                int pdwCookie = 0;
                // If Advise throws, the helper is never added to the list, so the list never holds
                // an unadvised helper.
                this.m_ConnectionPoint.Advise(sinkHelper, out pdwCookie);
                sinkHelper.m_dwCookie = pdwCookie;
                sinkHelper.m_AddLogMsgDelegate = handler;
                this.m_aEventSinkHelpers.Add(sinkHelper);
            }
            finally
            {
                if (lockTaken)
                    Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Removes only the first helper whose delegate equals the handler. A handler added twice
        /// needs two removes.
        /// </summary>
        public void remove_AddLogMsg(_INBBridgeEvents_AddLogMsgEventHandler handler)
        {
            bool lockTaken = false;
            try
            {
                Monitor.Enter(this, ref lockTaken);
                // Null means no handler has been added since the last full teardown, so there is
                // nothing to remove.
                if (null == this.m_aEventSinkHelpers)
                    return;
                int count = this.m_aEventSinkHelpers.Count;
                int index = 0;
                // The count is read before any removal. The loop breaks right after RemoveAt, so
                // index shifting never affects the scan.
                if (0 >= count)
                    return;
                do
                {
                    _INBBridgeEvents_SinkHelper sinkHelper = (_INBBridgeEvents_SinkHelper) this.m_aEventSinkHelpers[index];
                    // Helpers created for other event kinds have a null field here and are
                    // skipped. Delegate equality matches the same target and method.
                    if (null != sinkHelper.m_AddLogMsgDelegate && sinkHelper.m_AddLogMsgDelegate.Equals(handler))
                    {
                        // The helper is taken out of the list before Unadvise is called. If
                        // Unadvise throws, the helper is already gone from the list, and the lock
                        // is still released by finally.
                        this.m_aEventSinkHelpers.RemoveAt(index);
                        this.m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                        // The count is the size before removal. For example, with helpers A and B,
                        // removing B gives count 2, so the code breaks and keeps A and the
                        // connection point. A later removal of A sees count 1 and falls through to
                        // the teardown.
                        if (count > 1)
                            break;
                        // Releases the runtime callable wrapper for the connection point once no
                        // sinks remain. Both fields are then nulled, so the next add sees a null
                        // connection point and calls Init again.
                        Marshal.ReleaseComObject(this.m_ConnectionPoint);
                        this.m_ConnectionPoint = null;
                        this.m_aEventSinkHelpers = null;
                        break;
                    }
                    ++index;
                }
                while (index < count);
            }
            finally
            {
                if (lockTaken)
                    Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Same flow as add_AddLogMsg, but the new helper carries only the LoadString delegate.
        /// </summary>
        public void add_LoadString(_INBBridgeEvents_LoadStringEventHandler handler)
        {
            bool lockTaken = false;
            try
            {
                Monitor.Enter(this, ref lockTaken);
                if (null == this.m_ConnectionPoint)
                    this.Init();
                _INBBridgeEvents_SinkHelper sinkHelper = new _INBBridgeEvents_SinkHelper();
                int pdwCookie = 0;
                this.m_ConnectionPoint.Advise(sinkHelper, out pdwCookie);
                sinkHelper.m_dwCookie = pdwCookie;
                sinkHelper.m_LoadStringDelegate = handler;
                this.m_aEventSinkHelpers.Add(sinkHelper);
            }
            finally
            {
                if (lockTaken)
                    Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Same matching and teardown as remove_AddLogMsg, comparing the LoadString delegate field.
        /// </summary>
        public void remove_LoadString(_INBBridgeEvents_LoadStringEventHandler handler)
        {
            bool lockTaken = false;
            try
            {
                Monitor.Enter(this, ref lockTaken);
                if (null == this.m_aEventSinkHelpers)
                    return;
                int count = this.m_aEventSinkHelpers.Count;
                int index = 0;
                if (0 >= count)
                    return;
                do
                {
                    _INBBridgeEvents_SinkHelper sinkHelper = (_INBBridgeEvents_SinkHelper) this.m_aEventSinkHelpers[index];
                    if (null != sinkHelper.m_LoadStringDelegate && sinkHelper.m_LoadStringDelegate.Equals(handler))
                    {
                        this.m_aEventSinkHelpers.RemoveAt(index);
                        this.m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                        if (count > 1)
                            break;
                        Marshal.ReleaseComObject(this.m_ConnectionPoint);
                        this.m_ConnectionPoint = null;
                        this.m_aEventSinkHelpers = null;
                        break;
                    }
                    ++index;
                }
                while (index < count);
            }
            finally
            {
                if (lockTaken)
                    Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Advises a helper that relays only GetSizeString, following the same lock and lazy Init
        /// steps as the other add methods.
        /// </summary>
        public void add_GetSizeString(_INBBridgeEvents_GetSizeStringEventHandler handler)
        {
            bool lockTaken = false;
            try
            {
                Monitor.Enter(this, ref lockTaken);
                if (null == this.m_ConnectionPoint)
                    this.Init();
                _INBBridgeEvents_SinkHelper sinkHelper = new _INBBridgeEvents_SinkHelper();
                int pdwCookie = 0;
                this.m_ConnectionPoint.Advise(sinkHelper, out pdwCookie);
                sinkHelper.m_dwCookie = pdwCookie;
                sinkHelper.m_GetSizeStringDelegate = handler;
                this.m_aEventSinkHelpers.Add(sinkHelper);
            }
            finally
            {
                if (lockTaken)
                    Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Removes the first helper whose GetSizeString delegate equals the handler. It tears down
        /// the connection point if that helper was the last entry.
        /// </summary>
        public void remove_GetSizeString(_INBBridgeEvents_GetSizeStringEventHandler handler)
        {
            bool lockTaken = false;
            try
            {
                Monitor.Enter(this, ref lockTaken);
                if (null == this.m_aEventSinkHelpers)
                    return;
                int count = this.m_aEventSinkHelpers.Count;
                int index = 0;
                if (0 >= count)
                    return;
                do
                {
                    _INBBridgeEvents_SinkHelper sinkHelper = (_INBBridgeEvents_SinkHelper) this.m_aEventSinkHelpers[index];
                    if (null != sinkHelper.m_GetSizeStringDelegate && sinkHelper.m_GetSizeStringDelegate.Equals(handler))
                    {
                        this.m_aEventSinkHelpers.RemoveAt(index);
                        this.m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                        if (count > 1)
                            break;
                        Marshal.ReleaseComObject(this.m_ConnectionPoint);
                        this.m_ConnectionPoint = null;
                        this.m_aEventSinkHelpers = null;
                        break;
                    }
                    ++index;
                }
                while (index < count);
            }
            finally
            {
                if (lockTaken)
                    Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Advises a helper that relays only GetKBSizeString, following the same lock and lazy Init
        /// steps.
        /// </summary>
        public void add_GetKBSizeString(_INBBridgeEvents_GetKBSizeStringEventHandler handler)
        {
            bool lockTaken = false;
            try
            {
                Monitor.Enter(this, ref lockTaken);
                if (null == this.m_ConnectionPoint)
                    this.Init();
                _INBBridgeEvents_SinkHelper sinkHelper = new _INBBridgeEvents_SinkHelper();
                int pdwCookie = 0;
                this.m_ConnectionPoint.Advise(sinkHelper, out pdwCookie);
                sinkHelper.m_dwCookie = pdwCookie;
                sinkHelper.m_GetKBSizeStringDelegate = handler;
                this.m_aEventSinkHelpers.Add(sinkHelper);
            }
            finally
            {
                if (lockTaken)
                    Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Removes the first matching GetKBSizeString helper, with the same count-before-removal
        /// rule for teardown.
        /// </summary>
        public void remove_GetKBSizeString(_INBBridgeEvents_GetKBSizeStringEventHandler handler)
        {
            bool lockTaken = false;
            try
            {
                Monitor.Enter(this, ref lockTaken);
                if (null == this.m_aEventSinkHelpers)
                    return;
                int count = this.m_aEventSinkHelpers.Count;
                int index = 0;
                if (0 >= count)
                    return;
                do
                {
                    _INBBridgeEvents_SinkHelper sinkHelper = (_INBBridgeEvents_SinkHelper) this.m_aEventSinkHelpers[index];
                    if (null != sinkHelper.m_GetKBSizeStringDelegate && sinkHelper.m_GetKBSizeStringDelegate.Equals(handler))
                    {
                        this.m_aEventSinkHelpers.RemoveAt(index);
                        this.m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                        if (count > 1)
                            break;
                        Marshal.ReleaseComObject(this.m_ConnectionPoint);
                        this.m_ConnectionPoint = null;
                        this.m_aEventSinkHelpers = null;
                        break;
                    }
                    ++index;
                }
                while (index < count);
            }
            finally
            {
                if (lockTaken)
                    Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Advises a helper that relays only UpdateFileName, following the same lock and lazy Init
        /// steps.
        /// </summary>
        public void add_UpdateFileName(_INBBridgeEvents_UpdateFileNameEventHandler handler)
        {
            bool lockTaken = false;
            try
            {
                Monitor.Enter(this, ref lockTaken);
                if (null == this.m_ConnectionPoint)
                    this.Init();
                _INBBridgeEvents_SinkHelper sinkHelper = new _INBBridgeEvents_SinkHelper();
                int pdwCookie = 0;
                this.m_ConnectionPoint.Advise(sinkHelper, out pdwCookie);
                sinkHelper.m_dwCookie = pdwCookie;
                sinkHelper.m_UpdateFileNameDelegate = handler;
                this.m_aEventSinkHelpers.Add(sinkHelper);
            }
            finally
            {
                if (lockTaken)
                    Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Removes the first matching UpdateFileName helper. It releases the connection point when
        /// the list held just that one helper.
        /// </summary>
        public void remove_UpdateFileName(_INBBridgeEvents_UpdateFileNameEventHandler handler)
        {
            bool lockTaken = false;
            try
            {
                Monitor.Enter(this, ref lockTaken);
                if (null == this.m_aEventSinkHelpers)
                    return;
                int count = this.m_aEventSinkHelpers.Count;
                int index = 0;
                if (0 >= count)
                    return;
                do
                {
                    _INBBridgeEvents_SinkHelper sinkHelper = (_INBBridgeEvents_SinkHelper) this.m_aEventSinkHelpers[index];
                    if (null != sinkHelper.m_UpdateFileNameDelegate && sinkHelper.m_UpdateFileNameDelegate.Equals(handler))
                    {
                        this.m_aEventSinkHelpers.RemoveAt(index);
                        this.m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                        if (count > 1)
                            break;
                        Marshal.ReleaseComObject(this.m_ConnectionPoint);
                        this.m_ConnectionPoint = null;
                        this.m_aEventSinkHelpers = null;
                        break;
                    }
                    ++index;
                }
                while (index < count);
            }
            finally
            {
                if (lockTaken)
                    Monitor.Exit(this);
            }
        }

        /// <summary>
        /// The cast happens here, so an object that does not implement IConnectionPointContainer
        /// throws at construction, not at the first add.
        /// </summary>
        public _INBBridgeEvents_EventProvider(object connectionPointContainer)
        {
            this.m_wkConnectionPointContainer = new WeakReference((IConnectionPointContainer)connectionPointContainer, false);
        }

        /// <summary>
        /// Calls Finalize by reflection, then suppresses the runtime's own later finalization of
        /// this instance.
        /// </summary>
        public void Dispose()
        {
            typeof(object).GetMethod("Finalize", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(this, null);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Called only from the add methods, while the lock is held and the connection point is
        /// null. It sets both shared fields together.
        /// </summary>
        private void Init()
        {
            IConnectionPoint ppCP = null;
            // The event interface IID is built from a fixed 16-byte array passed to the Guid
            // constructor. FindConnectionPoint looks up the source interface by this value on the
            // container.
            Guid iidEvent = new Guid(new byte[16]
            {
                197,
                226,
                165,
                199,
                144,
                101,
                192,
                76,
                166,
                107,
                251,
                53,
                248,
                90,
                247,
                80
            });
            ((IConnectionPointContainer)this.m_wkConnectionPointContainer.Target).FindConnectionPoint(ref iidEvent, out ppCP);
            // The list is created only after a connection point has been obtained. If
            // FindConnectionPoint throws, both fields stay null and the next add tries Init again.
            this.m_ConnectionPoint = ppCP;
            this.m_aEventSinkHelpers = new ArrayList();
        }
    }
}
