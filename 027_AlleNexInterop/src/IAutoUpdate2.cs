/*
 * Declares the managed view of a native COM update-control interface, so a runtime callable
 * wrapper can be cast to it and its calls go straight through the object's vtable. It extends
 * IAutoUpdate, restates that interface's members with new, and adds four members for client
 * context and for installs run in a user session. Every method returns void, so the runtime turns
 * any failing HRESULT into an exception, and BSTR outputs come back as managed strings.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace AlleNex.Interop
{
    /// <summary>
    /// Casting a COM object to this type triggers a QueryInterface for the Guid below, and
    /// InterfaceIsIUnknown means calls use the slot order of these declarations rather than
    /// late-bound dispatch.
    /// </summary>
    [ComImport]
    [Guid("C30D587F-28AD-424D-A98C-B17ACC347E31")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IAutoUpdate2 : IAutoUpdate
    {
        /// <summary>
        /// Inherited members are repeated here in base order because .NET does not place base
        /// interface members in a derived COM interface's vtable; moving or dropping one shifts
        /// every later slot.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        new void Pause();

        [MethodImpl(MethodImplOptions.InternalCall)]
        new void Continue();

        [MethodImpl(MethodImplOptions.InternalCall)]
        new void ReloadConfig();

        [MethodImpl(MethodImplOptions.InternalCall)]
        new void GetVersion(
            out uint versionupper,
            out uint versionlower);

        [MethodImpl(MethodImplOptions.InternalCall)]
        new void EnableNotification(
            [In] int enable);

        [MethodImpl(MethodImplOptions.InternalCall)]
        new void GetState(
            out uint RunMode,
            out uint InstallMode,
            out uint UpdateStatus);

        [MethodImpl(MethodImplOptions.InternalCall)]
        new void EnumerateUpdates(
            [In] uint UpdateType,
            [MarshalAs(UnmanagedType.Interface)] out EnumUpdates ppenum);

        [MethodImpl(MethodImplOptions.InternalCall)]
        new void GetProgressInfo(
            out uint type,
            out uint min,
            out uint max,
            out uint current);

        [MethodImpl(MethodImplOptions.InternalCall)]
        new void GetNotificationProvider(
            [MarshalAs(UnmanagedType.Interface)] out NotificationProvider provider);

        [MethodImpl(MethodImplOptions.InternalCall)]
        new void TriggerUpdateCheck();

        [MethodImpl(MethodImplOptions.InternalCall)]
        new void CancelCurrentAction(
            [In] int force);

        [MethodImpl(MethodImplOptions.InternalCall)]
        new void StartDownload();

        [MethodImpl(MethodImplOptions.InternalCall)]
        new void StartInstall();

        [MethodImpl(MethodImplOptions.InternalCall)]
        new void GetCheckInterval(
            out ulong interval);

        [MethodImpl(MethodImplOptions.InternalCall)]
        new void SetCheckInterval(
            [In] ulong interval);

        [MethodImpl(MethodImplOptions.InternalCall)]
        new void GetAdminPolicies(
            out uint policies);

        [MethodImpl(MethodImplOptions.InternalCall)]
        new void GetLastCheckForUpdate(
            out ulong lastcheck);

        /// <summary>
        /// Members from here on appear only on this interface; this int pair has the same shape and
        /// order as IAutoUpdateEvents2.GetClientContext.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void SetClientContext(
            [In] int nCompatLevel,
            [In] int nGeneration);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void StartUserSessionInstall(
            [In] uint clientPID,
            [MarshalAs(UnmanagedType.BStr)] out string bsUpdateName,
            [MarshalAs(UnmanagedType.BStr)] out string bsUpdateExecutable,
            [MarshalAs(UnmanagedType.BStr)] out string bsUpdateParams);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void UserSessionInstallerStarted(
            [In] uint installerPID);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void UserSessionInstallerFinished(
            [In] uint nErrorCode,
            [In]
            [MarshalAs(UnmanagedType.BStr)]
            string bsErrorText);
    }
}
