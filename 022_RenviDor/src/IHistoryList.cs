/*
 * Manages the engine's backup history lists, each picked by an NBHistoryListType: fetch a list as
 * a COM object, release it, import backups or older metadata, and delete a job entry.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace RenviDor
{
    [ComImport, Guid("EF250BB4-B332-42C1-B29A-491107325DDE"), TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FNonExtensible | TypeLibTypeFlags.FDispatchable)]
    public interface IHistoryList
    {
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1)]
        bool ReleaseCollection(
            [In] NBHistoryListType eListType);

        /// <summary>
        /// Delete and both import methods need the engine object itself, passed as the ZenraRio
        /// coclass interface; Delete also takes the JobData to remove.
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
        /// ImportBackUps reports its outcome as an NB_ERROR_CODE value rather than only through
        /// exceptions.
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
}
