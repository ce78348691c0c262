/*
 * Declares an IDispatch event interface with two calls, dispatched by DispId 1 and 2, plus a
 * delegate matching each call's signature; the second call carries an NB_ERROR_CODE result.
 */
using RenviDor;
using System;
using System.Runtime.InteropServices;

namespace RenviDor
{
    [Guid("58858998-DDF4-4FF2-A94F-30EF5300258E")]
    [ComImport]
    [TypeLibType(TypeLibTypeFlags.FDispatchable)]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface _IHistoryListEvents
    {
        [DispId(1)]
        void PreLoadBackups();

        [DispId(2)]
        void PostLoadBackups(NB_ERROR_CODE eResult);
    }

    [ComVisible(false)]
    public delegate void _IHistoryListEvents_PostLoadBackupsEventHandler(NB_ERROR_CODE eResult);

    [ComVisible(false)]
    public delegate void _IHistoryListEvents_PreLoadBackupsEventHandler();
}
