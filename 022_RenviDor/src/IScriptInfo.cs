/*
 * Script settings kept as enum-keyed VARIANT properties, with a getter at DispId 1, a setter at
 * DispId 2 and nothing else.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace RenviDor
{
    [ComImport]
    [Guid("A2A16A7C-295E-4593-92AB-386972E3F6B7")]
    [TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FNonExtensible | TypeLibTypeFlags.FDispatchable)]
    public interface IScriptInfo
    {
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1)]
        [return: MarshalAs(UnmanagedType.Struct)]
        object GetProperty([In] NB_SCRIPT_PROPERTY_TYPE eType);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(2)]
        void SetProperty([In] NB_SCRIPT_PROPERTY_TYPE eType, [In][MarshalAs(UnmanagedType.Struct)] object vValue);
    }
}
