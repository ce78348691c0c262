/*
 * Controls a native partition manager through a COM dual interface. Alongside VARIANT properties
 * and IUnknown collections, Create and CanCreate take the same job, source and target drive items,
 * and Delete takes a drive item and a partition item. Commit takes no arguments. All four of these
 * return a DRIVE_RESULT, aliased to the type library's enum.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace RenviDor
{
  [Guid("191DE627-3051-4F61-8F72-F4BE82A69F09")]
  [TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FNonExtensible | TypeLibTypeFlags.FDispatchable)]
  [ComImport]
  public interface IPartitionManager
  {
    /// <summary>
    /// Initialize, Uninitialize and Initialize2 return bools marshalled as VARIANT_BOOL; a failing
    /// HRESULT throws an exception instead of returning false.
    /// </summary>
    [DispId(1)]
    [MethodImpl(MethodImplOptions.InternalCall)]
    bool Initialize();

    [MethodImpl(MethodImplOptions.InternalCall)]
    [DispId(2)]
    bool Uninitialize();

    [MethodImpl(MethodImplOptions.InternalCall)]
    [return: MarshalAs(UnmanagedType.Struct)]
    [DispId(3)]
    object GetProperty([In] NB_PARTITION_MANAGER_PROPERTY_TYPE eType);

    [DispId(4)]
    [MethodImpl(MethodImplOptions.InternalCall)]
    void SetProperty([In] NB_PARTITION_MANAGER_PROPERTY_TYPE eType, [In] [MarshalAs(UnmanagedType.Struct)] object vValue);

    [MethodImpl(MethodImplOptions.InternalCall)]
    [DispId(5)]
    [return: MarshalAs(UnmanagedType.IUnknown)]
    object GetCollection([In] NB_PARTITION_MANAGER_COLLECTION_TYPE eType);

    [DispId(6)]
    [MethodImpl(MethodImplOptions.InternalCall)]
    [return: ComAliasName("RenviDor.DRIVE_RESULT")]
    DRIVE_RESULT Create(
      [In] [MarshalAs(UnmanagedType.Interface)] JobData pIJobData,
      [In] [MarshalAs(UnmanagedType.Interface)] DriveBackupItem pISrcDriveItem,
      [In] [MarshalAs(UnmanagedType.Interface)] DriveBackupItem pITrgDriveItem);

    /// <summary>
    /// DispId 8 is declared ahead of DispId 7: dispatch callers go by these ids, but vtable callers
    /// go by declaration order, so Delete must stay in the slot the native layout expects.
    /// </summary>
    [DispId(8)]
    [MethodImpl(MethodImplOptions.InternalCall)]
    [return: ComAliasName("RenviDor.DRIVE_RESULT")]
    DRIVE_RESULT Delete(
      [In] [MarshalAs(UnmanagedType.Interface)] DriveBackupItem pIDriveItem,
      [In] [MarshalAs(UnmanagedType.Interface)] DriveBackupItem pIPartitionItem);

    [DispId(7)]
    [MethodImpl(MethodImplOptions.InternalCall)]
    [return: ComAliasName("RenviDor.DRIVE_RESULT")]
    DRIVE_RESULT Commit();

    [MethodImpl(MethodImplOptions.InternalCall)]
    [DispId(9)]
    [return: ComAliasName("RenviDor.DRIVE_RESULT")]
    DRIVE_RESULT CanCreate(
      [In] [MarshalAs(UnmanagedType.Interface)] JobData pIJobData,
      [In] [MarshalAs(UnmanagedType.Interface)] DriveBackupItem pISrcDriveItem,
      [In] [MarshalAs(UnmanagedType.Interface)] DriveBackupItem pITrgDriveItem);

    [MethodImpl(MethodImplOptions.InternalCall)]
    [DispId(10)]
    bool Initialize2();
  }
}
