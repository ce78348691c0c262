/*
 * Declares a one-method IDispatch event interface, reached by DispId 1, that passes a job progress
 * string as a BSTR, plus a delegate with the same signature.
 */
using RenviDor;
using System;
using System.Runtime.InteropServices;

namespace RenviDor
{
    [Guid("881A4093-D150-42E6-B788-49D191D410EE")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [TypeLibType(TypeLibTypeFlags.FDispatchable)]
    [ComImport]
    public interface _IInstanceManagerEvents2
    {
        [DispId(1)]
        void SetRunningJobProgress([MarshalAs(UnmanagedType.BStr)] string bstrJobNameProgress);
    }

    [ComVisible(false)]
    public delegate void _IInstanceManagerEvents2_SetRunningJobProgressEventHandler([MarshalAs(UnmanagedType.BStr)] string bstrJobNameProgress);
}
