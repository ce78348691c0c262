/*
 * Binds a COM coclass that holds script settings behind GetProperty and SetProperty, both keyed by
 * NB_SCRIPT_PROPERTY_TYPE. Values cross as VARIANTs, and both bodies are extern, so the calls run
 * in the native object.
 */
using RenviDor;
using System.Runtime.InteropServices;

namespace RenviDor
{
    [Guid("A0C14B2D-6195-4F88-A45B-92FB6FC0D221")]
    [ClassInterface(ClassInterfaceType.None)]
    [ComImport]
    [TypeLibType(TypeLibTypeFlags.FCanCreate)]
    public class ScriptInfoClass : IScriptInfo, ScriptInfo
    {
        [DispId(1)]
        [return: MarshalAs(UnmanagedType.Struct)]
        public extern virtual object GetProperty([In] NB_SCRIPT_PROPERTY_TYPE eType);
        
        [DispId(2)]
        public extern virtual void SetProperty([In] NB_SCRIPT_PROPERTY_TYPE eType, [In][MarshalAs(UnmanagedType.Struct)] object vValue);
    }
}
