/*
 * Wraps the native partition manager coclass so it can be called from .NET. Calling new
 * PartitionManagerClass() makes COM create the object with the given CLSID. Each extern member has
 * no managed body; the runtime forwards it to that object through the implemented interfaces.
 * Property and collection calls take one of the selector enums. The drive operations take the
 * engine's JobData and DriveBackupItem interfaces and return DRIVE_RESULT.
 */
namespace RenviDor
{
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    /// <summary>
    /// ClassInterfaceType.None generates no class interface, so callers reach the object only
    /// through IPartitionManager and PartitionManager. FCanCreate marks the class as creatable.
    /// </summary>
    [ComImport, Guid("0D30097C-0909-4C29-9383-E549956F5667"), TypeLibType(TypeLibTypeFlags.FCanCreate), ClassInterface(ClassInterfaceType.None)]
    public class PartitionManagerClass : IPartitionManager, PartitionManager
    {
        [DispId(1), MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern bool Initialize();
        [DispId(2), MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern bool Uninitialize();
        /// <summary>
        /// The result comes back as a VARIANT and is turned into the matching managed object, so
        /// callers cast it themselves.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(3)]
        [return: MarshalAs(UnmanagedType.Struct)]
        public virtual extern object GetProperty([In] NB_PARTITION_MANAGER_PROPERTY_TYPE eType);
        /// <summary>
        /// vValue is marshalled as a VARIANT, so the boxed value must be of a VARIANT-compatible
        /// type.
        /// </summary>
        [DispId(4), MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void SetProperty([In] NB_PARTITION_MANAGER_PROPERTY_TYPE eType, [In, MarshalAs(UnmanagedType.Struct)] object vValue);
        /// <summary>
        /// Comes back as a bare IUnknown, and the caller casts it to the collection interface it
        /// expects.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(5)]
        [return: MarshalAs(UnmanagedType.IUnknown)]
        public virtual extern object GetCollection([In] NB_PARTITION_MANAGER_COLLECTION_TYPE eType);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(6)]
        [return: ComAliasName("RenviDor.DRIVE_RESULT")]
        public virtual extern DRIVE_RESULT Create([In, MarshalAs(UnmanagedType.Interface)] JobData pIJobData, [In, MarshalAs(UnmanagedType.Interface)] DriveBackupItem pISrcDriveItem, [In, MarshalAs(UnmanagedType.Interface)] DriveBackupItem pITrgDriveItem);
        /// <summary>
        /// Delete carries DispId 8 and Commit DispId 7 although Delete is declared first. Dispatch
        /// callers go by these numbers, so they must keep matching the type library whatever the
        /// declaration order.
        /// </summary>
        [return: ComAliasName("RenviDor.DRIVE_RESULT")]
        [DispId(8), MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern DRIVE_RESULT Delete([In, MarshalAs(UnmanagedType.Interface)] DriveBackupItem pIDriveItem, [In, MarshalAs(UnmanagedType.Interface)] DriveBackupItem pIPartitionItem);
        [return: ComAliasName("RenviDor.DRIVE_RESULT")]
        [DispId(7), MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern DRIVE_RESULT Commit();
        /// <summary>
        /// Takes the same three arguments as Create and also returns DRIVE_RESULT.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(9)]
        [return: ComAliasName("RenviDor.DRIVE_RESULT")]
        public virtual extern DRIVE_RESULT CanCreate([In, MarshalAs(UnmanagedType.Interface)] JobData pIJobData, [In, MarshalAs(UnmanagedType.Interface)] DriveBackupItem pISrcDriveItem, [In, MarshalAs(UnmanagedType.Interface)] DriveBackupItem pITrgDriveItem);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(10)]
        public virtual extern bool Initialize2();
    }
}
