/*
 * Describes a SCSI device through the same enum-keyed VARIANT properties and bare-object
 * collections as the backup item interfaces.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace RenviDor
{
    [ComImport]
    [TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FNonExtensible | TypeLibTypeFlags.FDispatchable)]
    [Guid("8EE44C8E-A0D6-4080-9D51-808DE536F290")]
    public interface ISCSIDeviceInfo
    {
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1)]
        [return: MarshalAs(UnmanagedType.Struct)]
        object GetProperty([In] NB_SCSIDEVICEINFO_PROPERTY_TYPE eType);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(2)]
        void SetProperty([In] NB_SCSIDEVICEINFO_PROPERTY_TYPE eType, [In][MarshalAs(UnmanagedType.Struct)] object vValue);

        /// <summary>
        /// GetCollection returns a runtime callable wrapper; its members come from the engine and
        /// are typed only by the cast the caller makes.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(3)]
        [return: MarshalAs(UnmanagedType.IUnknown)]
        object GetCollection([In] NB_SCSIDEVICEINFO_COLLECTION_TYPE eType);
    }
}
