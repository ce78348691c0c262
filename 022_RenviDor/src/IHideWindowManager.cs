/*
 * Queries and drives the engine's running windows and processes: existence checks, a list of
 * running instances, showing or shutting down a named instance, launching the agent, and a
 * one-byte shut value set and read back.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace RenviDor
{
    [ComImport, Guid("35A30B52-44FA-4A75-87E7-EF72BF16F074"), TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FNonExtensible | TypeLibTypeFlags.FDispatchable)]
    public interface IHideWindowManager
    {
        /// <summary>
        /// MarshalAs Error makes the retval an SCODE handed back as a plain int, so the caller must
        /// test it itself; only the call's own failing HRESULT is turned into an exception.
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

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(6)]
        [return: MarshalAs(UnmanagedType.Struct)]
        object GetNBCoreWindowExistNameProgressList();

        /// <summary>
        /// bool results on these COM methods marshal as VARIANT_BOOL by default.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(7)]
        bool ShowCurRuningNBCore([In, MarshalAs(UnmanagedType.BStr)] string pValue);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(9)]
        [return: MarshalAs(UnmanagedType.Error)]
        int LaunchNBAgentApp();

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
}
