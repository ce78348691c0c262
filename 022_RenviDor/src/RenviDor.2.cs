using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace RenviDor
{
    #region Structures

    /// <summary>
    /// This is a vtable-only interface with no IDispatch. The native side binds each method by its
    /// declaration position, so new members may only be appended at the end.
    /// </summary>
    [ComImport, Guid("4141F2A2-3753-447D-89AF-C63426CFE501"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface INBDirectoryEntry
    {
        /// <summary>
        /// With ComImport, the runtime supplies the body of each method. The attribute marks the
        /// members as having no managed implementation.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string GetWinName();

        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string GetDosName();

        [MethodImpl(MethodImplOptions.InternalCall)]
        long GetFileSize();

        /// <summary>
        /// A bool return without MarshalAs is marshalled as a 4-byte Win32 BOOL, not a 2-byte
        /// VARIANT_BOOL. The native signature must use the same width.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        bool IsDirectory();

        [MethodImpl(MethodImplOptions.InternalCall)]
        uint GetFileAttribute();

        /// <summary>
        /// The value arrives as a VARIANT unpacked into a boxed object. Callers have to check its
        /// runtime type before casting, because the declaration does not fix it.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.Struct)]
        object GetCreateDate();

        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.Struct)]
        object GetModifiedDate();

        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string GetPath();

        [MethodImpl(MethodImplOptions.InternalCall)]
        UInt32 GetRestoreFlags();

        [MethodImpl(MethodImplOptions.InternalCall)]
        void SetRestoreFlags([In] UInt32 dwFlags);
    };

    /// <summary>
    /// COM interop does not carry base interface methods into a derived interface's vtable. So
    /// INBDirectory repeats every INBDirectoryEntry member first, in the same order, and its own
    /// members follow. Dropping or reordering any of these repeats shifts every later slot and
    /// calls the wrong native method.
    /// </summary>
    [ComImport, Guid("D59F0BF8-E87E-4DF8-8922-D7B340105F95"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface INBDirectory : INBDirectoryEntry
    {
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string GetWinName();

        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string GetDosName();

        /// <summary>
        /// Int64 and long are the same type, so this slot matches the base declaration even though
        /// it is spelled differently.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        Int64 GetFileSize();

        [MethodImpl(MethodImplOptions.InternalCall)]
        bool IsDirectory();

        [MethodImpl(MethodImplOptions.InternalCall)]
        uint GetFileAttribute();

        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.Struct)]
        object GetCreateDate();

        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.Struct)]
        object GetModifiedDate();

        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string GetPath();

        [MethodImpl(MethodImplOptions.InternalCall)]
        UInt32 GetRestoreFlags();

        [MethodImpl(MethodImplOptions.InternalCall)]
        void SetRestoreFlags([In] UInt32 dwFlags);

        /// <summary>
        /// The entries at one level are walked through GetNext and the level below through
        /// GetChild. Each returned object is a separate COM reference.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.Interface)]
        INBDirectory GetNext();

        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.Interface)]
        INBDirectory GetChild();

        [MethodImpl(MethodImplOptions.InternalCall)]
        bool HasChild();

        [MethodImpl(MethodImplOptions.InternalCall)]
        Int64 GetFilesCounts();

        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.Interface)]
        INBDirectory GetChildForGenerateDirTree();
    }

    /// <summary>
    /// As a dual interface it can be called through the vtable and through IDispatch. The vtable
    /// follows declaration order and late binding follows the DispId numbers, so both must stay as
    /// they are.
    /// </summary>
    [ComImport, Guid("A39D03B7-92A0-470F-A050-532D736C46DD"), TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FNonExtensible | TypeLibTypeFlags.FDispatchable)]
    public interface INBCollection
    {
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1)]
        UInt64 GetCount();

        /// <summary>
        /// The index is 64-bit unsigned, so a negative int from the caller has to be checked before
        /// it is converted. The element comes back as a boxed VARIANT.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(2)]
        [return: MarshalAs(UnmanagedType.Struct)]
        object At([In] UInt64 uIndex);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(3)]
        void Add([In, MarshalAs(UnmanagedType.Struct)] object vValue);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(4)]
        void Remove([In] UInt64 uIndex);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(5)]
        void Clear();
    };

    [ComImport, Guid("A288AAA4-D96E-44F0-81E7-2071198B43D4"), TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FNonExtensible | TypeLibTypeFlags.FDispatchable)]
    public interface IBackupFilters
    {
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1)]
        [return: MarshalAs(UnmanagedType.Struct)]
        object GetProperty(
            [In] NB_BACKUPFILTERS_PROPERTY_TYPE eType);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(2)]
        void SetProperty(
            [In] NB_BACKUPFILTERS_PROPERTY_TYPE eType,
            [In, MarshalAs(UnmanagedType.Struct)] object vValue);

        /// <summary>
        /// The collection comes back as a bare IUnknown. Callers cast it to the interface they
        /// need, which makes the runtime issue a QueryInterface that can fail.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(3)]
        [return: MarshalAs(UnmanagedType.IUnknown)]
        object GetCollection(
            [In] NB_BACKUPFILTERS_COLLECTION_TYPE eType);

        /// <summary>
        /// This member uses DispId 5 and there is no 4. The numbers are not consecutive, so a new
        /// member must not reuse a missing number just because it looks free.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(5)]
        void SetCollection(
            [In] NB_BACKUPFILTERS_COLLECTION_TYPE eType,
            [In, MarshalAs(UnmanagedType.IUnknown)] object pCollection);
    };

    [ComImport, Guid("EF250BB4-B332-42C1-B29A-491107325DDE"), TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FNonExtensible | TypeLibTypeFlags.FDispatchable)]
    public interface IHistoryList
    {
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1)]
        bool ReleaseCollection(
            [In] NBHistoryListType eListType);

        /// <summary>
        /// The engine and the job are passed as interface pointers. The bool result reports the
        /// outcome, while an HRESULT failure raises an exception instead of returning false.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(2)]
        bool Delete(
            [In, MarshalAs(UnmanagedType.Interface)] ZenraRio pEngineInterface,
            [In, MarshalAs(UnmanagedType.Interface)] JobData pData,
            [In] NBDeleteType eDeleteType);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(3)]
        bool ImportOldMetaData(
            [In, MarshalAs(UnmanagedType.Interface)] ZenraRio pEngineInterface);

        /// <summary>
        /// This method returns NB_ERROR_CODE instead of a bool, so callers have to compare the
        /// code. The thread option is passed as a VARIANT.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(4)]
        NB_ERROR_CODE ImportBackUps(
            [In, MarshalAs(UnmanagedType.Interface)] ZenraRio pEngineInterface,
            [In] NBHistoryListType eListType,
            [In, MarshalAs(UnmanagedType.Struct)] object vCreateThread);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(5)]
        [return: MarshalAs(UnmanagedType.IUnknown)]
        object GetCollection(
            [In] NBHistoryListType eListType);
    };

    [ComImport, Guid("35A30B52-44FA-4A75-87E7-EF72BF16F074"), TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FNonExtensible | TypeLibTypeFlags.FDispatchable)]
    public interface IHideWindowManager
    {
        /// <summary>
        /// With UnmanagedType.Error, the int is the HRESULT-typed out value. The caller has to
        /// interpret that status number itself.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1)]
        [return: MarshalAs(UnmanagedType.Error)]
        int IsCoreWindowExist();

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(2)]
        [return: MarshalAs(UnmanagedType.Error)]
        int IsAgentWindowExist();

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(3)]
        [return: MarshalAs(UnmanagedType.Error)]
        int IsClientWindowExist();

        /// <summary>
        /// DispIds 4, 5 and 8 are absent in this interface. The remaining numbers must stay fixed
        /// for late-bound callers.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(6)]
        [return: MarshalAs(UnmanagedType.Struct)]
        object GetNBCoreWindowExistNameProgressList();

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(7)]
        bool ShowCurRuningNBCore([In, MarshalAs(UnmanagedType.BStr)] string pValue);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(9)]
        [return: MarshalAs(UnmanagedType.Error)]
        int LaunchNBAgentApp();

        /// <summary>
        /// The shutdown data is a single byte, and only the low 8 bits of any wider value fit.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(10)]
        void SetShutData([In] byte pResult);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(11)]
        byte GetShutData();

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(12)]
        bool ShutDownNamedRunningNBCore([In, MarshalAs(UnmanagedType.BStr)] string pValue);
    };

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
        /// All three optional arguments are VARIANTs, and the result is an error code, not an
        /// exception. A failed load therefore still returns normally, and the code has to be
        /// checked.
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
        /// The isBlock flag is marshalled as a 4-byte BOOL. The result is a VARIANT whose type is
        /// not fixed here.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(11)]
        [return: MarshalAs(UnmanagedType.Struct)]
        object Abort(
            [In] bool isBlock);
    };

    /// <summary>
    /// The file and drive backup items expose no SetCollection, only GetCollection. The collections
    /// they return are changed through INBCollection itself.
    /// </summary>
    [ComImport, Guid("8BA9D051-172D-42EF-9CD3-D77D921B5AF8"), TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FNonExtensible | TypeLibTypeFlags.FDispatchable)]
    public interface IFileBackupItem
    {
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1)]
        [return: MarshalAs(UnmanagedType.Struct)]
        object GetProperty(
            [In] NB_FILEBACKUPITEM_PROPERTY_TYPE eType);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(2)]
        void SetProperty(
            [In] NB_FILEBACKUPITEM_PROPERTY_TYPE eType,
            [In, MarshalAs(UnmanagedType.Struct)] object vValue);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(3)]
        [return: MarshalAs(UnmanagedType.IUnknown)]
        object GetCollection(
            [In] NB_FILEBACKUPITEM_COLLECTION_TYPE eType);
    };

    [ComImport, Guid("AE3EF0E9-8C71-4220-8647-7346397D344E"), TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FNonExtensible | TypeLibTypeFlags.FDispatchable)]
    public interface IDriveBackupItem
    {
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1)]
        [return: MarshalAs(UnmanagedType.Struct)]
        object GetProperty(
            [In] NB_DRIVEBACKUPITEM_PROPERTY_TYPE eType);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(2)]
        void SetProperty(
            [In] NB_DRIVEBACKUPITEM_PROPERTY_TYPE eType,
            [In, MarshalAs(UnmanagedType.Struct)] object vValue);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(3)]
        [return: MarshalAs(UnmanagedType.IUnknown)]
        object GetCollection(
            [In] NB_DRIVEBACKUPITEM_COLLECTION_TYPE eType);
    };

    [ComImport, Guid("6FE2DE54-F921-48D8-ABD8-7EF15CC25C84"), TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FNonExtensible | TypeLibTypeFlags.FDispatchable)]
    public interface IInstanceManager
    {
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1)]
        [return: MarshalAs(UnmanagedType.Struct)]
        object GetProperty(
            [In] NB_INSTANCE_MANAGER_PROPERTY_TYPE eType);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(2)]
        void SetProperty(
            [In] NB_INSTANCE_MANAGER_PROPERTY_TYPE eType,
            [In, MarshalAs(UnmanagedType.Struct)] object vValue);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(3)]
        [return: MarshalAs(UnmanagedType.IUnknown)]
        object GetCollection(
            [In] NB_INSTANCE_MANAGER_COLLECTION_TYPE eType);
    };

    #endregion
}
