/*
 * Binds two COM coclasses, each created through the CLSID in its Guid: a device-info object with
 * property and collection access, and a speed object with property access only. Both take enum
 * keys and pass values as VARIANTs, and every body is extern, so each call runs in the native
 * object.
 */
using RenviDor;
using System.Runtime.InteropServices;

namespace RenviDor
{
    [Guid("1B0E49A0-DA54-4DE1-A5FE-38F8C4A5A7F7")]
    [ClassInterface(ClassInterfaceType.None)]
    [ComImport]
    [TypeLibType(TypeLibTypeFlags.FCanCreate)]
    public class SCSIDeviceInfoClass : ISCSIDeviceInfo, SCSIDeviceInfo
    {
        [DispId(1)]
        [return: MarshalAs(UnmanagedType.Struct)]
        public extern virtual object GetProperty([In] NB_SCSIDEVICEINFO_PROPERTY_TYPE eType);
        
        [DispId(2)]
        public extern virtual void SetProperty([In] NB_SCSIDEVICEINFO_PROPERTY_TYPE eType, [MarshalAs(UnmanagedType.Struct)] [In] object vValue);

        /// <summary>
        /// Only this class has a collection getter; its result is an IUnknown pointer wrapped as
        /// object.
        /// </summary>
        [DispId(3)]
        [return: MarshalAs(UnmanagedType.IUnknown)]
        public extern virtual object GetCollection([In] NB_SCSIDEVICEINFO_COLLECTION_TYPE eType);
    }

    [Guid("03AD5291-4D59-47A2-BC85-B8B1F9DA1B62")]
    [ClassInterface(ClassInterfaceType.None)]
    [ComImport]
    [TypeLibType(TypeLibTypeFlags.FCanCreate)]
    public class SCSIDeviceSpeedClass : ISCSIDeviceSpeed, SCSIDeviceSpeed
    {
        [DispId(1)]
        [return: MarshalAs(UnmanagedType.Struct)]
        public extern virtual object GetProperty([In] NB_SCSIDEVICESPEED_PROPERTY_TYPE eType);

        [DispId(2)]
        public extern virtual void SetProperty([In] NB_SCSIDEVICESPEED_PROPERTY_TYPE eType, [MarshalAs(UnmanagedType.Struct)] [In] object vValue);
    }
}
