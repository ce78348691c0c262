/*
 * Creatable COM reason object exposing two VARIANT getters, a type and a value. Its GetType hides
 * Object.GetType, so a call through this class returns the COM VARIANT, not a System.Type.
 */
#pragma warning disable 1591

namespace RenviDor
{
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    [ComImport, Guid("5CF09344-2F2E-4186-8920-99B04D53BEC3"), ClassInterface(ClassInterfaceType.None)]
    [TypeLibType(TypeLibTypeFlags.FCanCreate)]
    public class NBReasonClass : INBReason, NBReason
    {
        // Methods
        [DispId(1)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        [return: MarshalAs(UnmanagedType.Struct)]
        public virtual extern object GetType();
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(2)]
        [return: MarshalAs(UnmanagedType.Struct)]
        public virtual extern object GetValue();
    
    }
}

#pragma warning restore 1591
