/*
 * Binds to a native engine through a COM dual interface with the widest surface here: instance
 * start and stop, VARIANT properties and IUnknown collections, license feature checks, drive, SCSI
 * and UPnP device information, resource strings, web links and several bool checks. Results come
 * back as bools, BSTR strings, VARIANTs, IUnknown objects the caller must cast, or through ref
 * strings. Dispatch ids are not contiguous, so late-bound callers must use each member's own id,
 * while vtable callers depend on declaration order.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace RenviDor
{
  [Guid("1EF52FDB-1959-481A-A417-B238E49F332B")]
  [TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FNonExtensible | TypeLibTypeFlags.FDispatchable)]
  [ComImport]
  public interface IZenraRio
  {
    [MethodImpl(MethodImplOptions.InternalCall)]
    [DispId(1)]
    bool InitInstance();

    [MethodImpl(MethodImplOptions.InternalCall)]
    [DispId(2)]
    bool ExitInstance();

    [MethodImpl(MethodImplOptions.InternalCall)]
    [return: MarshalAs(UnmanagedType.Struct)]
    [DispId(3)]
    object GetProperty([In] NB_ENGINE_PROPERTY_TYPE eType);

    [MethodImpl(MethodImplOptions.InternalCall)]
    [DispId(4)]
    void SetProperty([In] NB_ENGINE_PROPERTY_TYPE eType, [In] [MarshalAs(UnmanagedType.Struct)] object vValue);

    [MethodImpl(MethodImplOptions.InternalCall)]
    [return: MarshalAs(UnmanagedType.IUnknown)]
    [DispId(5)]
    object GetCollection([In] NB_ENGINE_COLLECTION_TYPE eType);

    [MethodImpl(MethodImplOptions.InternalCall)]
    [return: MarshalAs(UnmanagedType.IUnknown)]
    [DispId(6)]
    object GetSCSIDevicesInfo();

    [MethodImpl(MethodImplOptions.InternalCall)]
    [DispId(7)]
    bool IsFeatureAllowed([In] NB_LICENSE_LIMITATION_TYPE eLimitationType, [In] NB_FEATURE_USAGE_TYPE eUsageType);

    [MethodImpl(MethodImplOptions.InternalCall)]
    [return: MarshalAs(UnmanagedType.IUnknown)]
    [DispId(8)]
    object GetDrivesInfo();

    [MethodImpl(MethodImplOptions.InternalCall)]
    [DispId(9)]
    bool LoadDrivesInfo();

    [MethodImpl(MethodImplOptions.InternalCall)]
    [return: MarshalAs(UnmanagedType.BStr)]
    [DispId(10)]
    string LoadString([In] NBRES_RESID eID);

    [MethodImpl(MethodImplOptions.InternalCall)]
    [DispId(11)]
    void SetOwnerWndHandle([In] ulong hMainWnd);

    /// <summary>
    /// The parameter and the result are both VARIANTs, so the caller must check the returned
    /// object's runtime type before casting it.
    /// </summary>
    [MethodImpl(MethodImplOptions.InternalCall)]
    [return: MarshalAs(UnmanagedType.Struct)]
    [DispId(12)]
    object ExecuteQuery([In] QUERY_TYPE eType, [In] [MarshalAs(UnmanagedType.Struct)] object vParam);

    /// <summary>
    /// Both strings are in/out BSTRs: the caller passes the current values and reads back whatever
    /// the native side leaves in them after the call.
    /// </summary>
    [MethodImpl(MethodImplOptions.InternalCall)]
    [DispId(13)]
    void GetLinkID(
      [In] WebLinkId eType,
      [In] [Out] [MarshalAs(UnmanagedType.BStr)] ref string pbstrURL,
      [In] [Out] [MarshalAs(UnmanagedType.BStr)] ref string pbstrMsg);

    [MethodImpl(MethodImplOptions.InternalCall)]
    [DispId(17)]
    void LoadUnAllocatedSpace();

    [MethodImpl(MethodImplOptions.InternalCall)]
    [DispId(19)]
    void StartUPnPScanning();

    [MethodImpl(MethodImplOptions.InternalCall)]
    [DispId(20)]
    void StopUPnPScanning();

    [MethodImpl(MethodImplOptions.InternalCall)]
    [DispId(21)]
    bool IsUPnPScanRunning();

    [MethodImpl(MethodImplOptions.InternalCall)]
    [return: MarshalAs(UnmanagedType.IUnknown)]
    [DispId(22)]
    object GetUPnPDevicesInfo();

    /// <summary>
    /// Both arguments are 32-bit ints, whereas SetOwnerWndHandle takes a 64-bit ulong, so a handle
    /// passed here must fit in 32 bits.
    /// </summary>
    [MethodImpl(MethodImplOptions.InternalCall)]
    [DispId(23)]
    void ShowGettingStartted([In] int bIsShowByMenu, [In] int iParentHandle);

    [MethodImpl(MethodImplOptions.InternalCall)]
    [DispId(24)]
    bool IsApplicationInstalled(uint id);

    [MethodImpl(MethodImplOptions.InternalCall)]
    [return: MarshalAs(UnmanagedType.Struct)]
    [DispId(25)]
    object GetDriveList(
      [In] [MarshalAs(UnmanagedType.Struct)] object vDriveList,
      [In] [MarshalAs(UnmanagedType.Struct)] object vSourceSize);

    [MethodImpl(MethodImplOptions.InternalCall)]
    [DispId(26)]
    bool IsNetworkAlive([In] int iParentHandle);

    [MethodImpl(MethodImplOptions.InternalCall)]
    [DispId(27)]
    bool ElevationBeforeSplash();
  }
}
