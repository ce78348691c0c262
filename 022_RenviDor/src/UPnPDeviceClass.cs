/*
 * Binds a COM coclass with three getters that take no parameters. The name and IP come back as
 * VARIANTs and the share paths as an IUnknown pointer, and every body is extern.
 */
using RenviDor;
using System.Runtime.InteropServices;

namespace RenviDor
{
    [Guid("2583EBD7-1368-41AF-836C-BA2C83F55D47")]
    [ClassInterface(ClassInterfaceType.None)]
    [ComImport]
    [TypeLibType(TypeLibTypeFlags.FCanCreate)]
    public class UPnPDeviceClass : IUPnPDevice, UPnPDevice
    {
        [DispId(1)]
        [return: MarshalAs(UnmanagedType.Struct)]
        public extern virtual object GetFriendlyName();

        [DispId(2)]
        [return: MarshalAs(UnmanagedType.IUnknown)]
        public extern virtual object GetSharePaths();

        [DispId(3)]
        [return: MarshalAs(UnmanagedType.Struct)]
        public extern virtual object GetIP();
    }
}
