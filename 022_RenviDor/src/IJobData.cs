/*
 * Holds one backup job's settings and drives its lifecycle: enum-keyed VARIANT properties and
 * collections, a separate patch-property channel, loading and saving in a READ_DATA_TYPES form,
 * loading online defaults, a restriction-dialog query and abort. Load and LoadOnlineDefaultData
 * report an NB_ERROR_CODE; Save returns nothing, so its failures reach the caller only as
 * exceptions from a failed HRESULT.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace RenviDor
{
    [ComImport, Guid("18F3A895-4CE4-4F67-977A-A9869B104484"), TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FNonExtensible | TypeLibTypeFlags.FDispatchable)]
    public interface IJobData
    {
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1)]
        [return: MarshalAs(UnmanagedType.Struct)]
        object GetProperty(
            [In] NB_JOBDATA_PROPERTY_TYPE eType);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(2)]
        void SetProperty(
            [In] NB_JOBDATA_PROPERTY_TYPE eType,
            [In, MarshalAs(UnmanagedType.Struct)] object vValue);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(3)]
        [return: MarshalAs(UnmanagedType.IUnknown)]
        object GetCollection(
            [In] NB_JOBDATA_COLLECTION_TYPE eType);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(4)]
        void SetCollection(
            [In] NB_JOBDATA_COLLECTION_TYPE eType,
            [In, MarshalAs(UnmanagedType.IUnknown)] object pCollection);

        /// <summary>
        /// All three value arguments travel as VARIANTs, so any boxed value the marshaler can
        /// convert compiles and is checked only by the engine.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(5)]
        NB_ERROR_CODE Load(
            [In] READ_DATA_TYPES eType,
            [In, MarshalAs(UnmanagedType.Struct)] object vValue,
            [In, MarshalAs(UnmanagedType.Struct)] object vCreateThread,
            [In, MarshalAs(UnmanagedType.Struct)] object vReadTree);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(6)]
        void Save(
            [In] READ_DATA_TYPES eType,
            [In, MarshalAs(UnmanagedType.Struct)] object vValue);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(7)]
        NB_ERROR_CODE LoadOnlineDefaultData();

        /// <summary>
        /// Patch properties use their own enum and DispIds 8 and 9, separate from GetProperty and
        /// SetProperty.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(8)]
        void SetPatchProperty(
            [In] NB_BACKUP_PATCH_PROPERTY eType,
            [In, MarshalAs(UnmanagedType.Struct)] object vValue);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(9)]
        [return: MarshalAs(UnmanagedType.Struct)]
        object GetPatchProperty(
            [In] NB_BACKUP_PATCH_PROPERTY eType);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(10)]
        [return: MarshalAs(UnmanagedType.Struct)]
        object IsPopupRestrictionDialog(
            [In, MarshalAs(UnmanagedType.Struct)] object vValue,
            [In, MarshalAs(UnmanagedType.Struct)] object vValue1);

        /// <summary>
        /// isBlock is a plain bool parameter, and the result comes back as a boxed VARIANT.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(11)]
        [return: MarshalAs(UnmanagedType.Struct)]
        object Abort(
            [In] bool isBlock);
    };
}
