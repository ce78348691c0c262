/*
 * Creatable COM job object whose methods the runtime forwards to native code. Values travel as
 * VARIANTs keyed by NB_JOBDATA property types, and collections travel as IUnknown pointers. Load
 * and Save take a READ_DATA_TYPES selector plus VARIANT arguments. Load and LoadOnlineDefaultData
 * report NB_ERROR_CODE results, where EC_SUCCESS is 1 and 0 is EC_UNKNOWN. Patch properties, a
 * restriction-dialog query and Abort complete the surface, and one event source interface is
 * declared.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace RenviDor
{
    [ComImport]
    [Guid("933A7BCF-163B-4E1C-9ACF-D192585F918F")]
    [ComSourceInterfaces("RenviDor._INBJobEvents\0\0")]
    [ClassInterface(ClassInterfaceType.None)]
    [TypeLibType(TypeLibTypeFlags.FCanCreate)]
    public class JobDataClass : IJobData, JobData, _INBJobEvents_Event
    {
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1)]
        [return: MarshalAs(UnmanagedType.Struct)]
        public virtual extern object GetProperty([In] NB_JOBDATA_PROPERTY_TYPE eType);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(2)]
        public virtual extern void SetProperty([In] NB_JOBDATA_PROPERTY_TYPE eType, [In][MarshalAs(UnmanagedType.Struct)] object vValue);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(3)]
        [return: MarshalAs(UnmanagedType.IUnknown)]
        public virtual extern object GetCollection([In] NB_JOBDATA_COLLECTION_TYPE eType);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(4)]
        public virtual extern void SetCollection([In] NB_JOBDATA_COLLECTION_TYPE eType, [In][MarshalAs(UnmanagedType.IUnknown)] object pCollection);

        /// <summary>
        /// The three VARIANT arguments are typed as object, so a boxed bool or string reaches
        /// native code as the matching VARIANT type.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(5)]
        public virtual extern NB_ERROR_CODE Load([In] READ_DATA_TYPES eType, [In][MarshalAs(UnmanagedType.Struct)] object vValue, [In][MarshalAs(UnmanagedType.Struct)] object vCreateThread, [In][MarshalAs(UnmanagedType.Struct)] object vReadTree);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(6)]
        public virtual extern void Save([In] READ_DATA_TYPES eType, [In][MarshalAs(UnmanagedType.Struct)] object vValue);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(7)]
        public virtual extern NB_ERROR_CODE LoadOnlineDefaultData();

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(8)]
        public virtual extern void SetPatchProperty([In] NB_BACKUP_PATCH_PROPERTY eType, [In][MarshalAs(UnmanagedType.Struct)] object vValue);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(9)]
        [return: MarshalAs(UnmanagedType.Struct)]
        public virtual extern object GetPatchProperty([In] NB_BACKUP_PATCH_PROPERTY eType);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(10)]
        [return: MarshalAs(UnmanagedType.Struct)]
        public virtual extern object IsPopupRestrictionDialog([In][MarshalAs(UnmanagedType.Struct)] object vValue, [In][MarshalAs(UnmanagedType.Struct)] object vValue1);

        /// <summary>
        /// Abort takes isBlock as a bool and returns a VARIANT, so callers must check the returned
        /// object's type before using it.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(11)]
        [return: MarshalAs(UnmanagedType.Struct)]
        public virtual extern object Abort([In] bool isBlock);
    }
}
