/*
 * Reads and writes a SCSI device speed entry's values as VARIANTs keyed by
 * NB_SCSIDEVICESPEED_PROPERTY_TYPE; with no collection members, it carries only scalar properties.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace RenviDor
{
    [ComImport]
    [TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FNonExtensible | TypeLibTypeFlags.FDispatchable)]
    [Guid("D3E0EC85-19E3-471B-B479-74F19AEB930C")]
    public interface ISCSIDeviceSpeed
    {
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1)]
        [return: MarshalAs(UnmanagedType.Struct)]
        object GetProperty([In] NB_SCSIDEVICESPEED_PROPERTY_TYPE eType);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(2)]
        void SetProperty([In] NB_SCSIDEVICESPEED_PROPERTY_TYPE eType, [In][MarshalAs(UnmanagedType.Struct)] object vValue);
    }
}
