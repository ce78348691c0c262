/*
 * Managed proxy for a creatable COM class. Every method is an extern runtime call with no managed
 * body, so each call goes straight to the native object, and a failing HRESULT surfaces as an
 * exception. The IAutoUpdate members appear twice, once as public virtual methods and once as
 * explicit interface implementations, and both reach the same native object. Strings cross as
 * BSTRs, and switch parameters such as enable and force are plain ints.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
namespace AlleNex.Interop
{
	/// <summary>
	/// ComImport with this Guid makes new AutoUpdateClass() create the native object by its class
	/// id; FCanCreate marks the class as creatable from the type library.
	/// </summary>
	[ComImport]
	[Guid("88847533-3EF4-4661-BCF5-86D88A025AC5")]
	[TypeLibType(TypeLibTypeFlags.FCanCreate)]
	[ClassInterface(ClassInterfaceType.None)]
	[ComSourceInterfaces("AlleNex.Interop.IAutoUpdateEvents\0AlleNex.Interop.IAutoUpdateEvents2\0\0")]
	public class AutoUpdateClass : IAutoUpdate2, AutoUpdate, IAutoUpdateEvents_Event, IAutoUpdate, INotifier, IProxyConfig, IAutoUpdateEvents2_Event
	{
		[MethodImpl(MethodImplOptions.InternalCall)]
		public extern virtual void Pause();

		[MethodImpl(MethodImplOptions.InternalCall)]
		public extern virtual void Continue();

		[MethodImpl(MethodImplOptions.InternalCall)]
		public extern virtual void ReloadConfig();

		/// <summary>
		/// The version comes back split into an upper and a lower 32-bit value, not as one number.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		public extern virtual void GetVersion(out uint versionupper, out uint versionlower);

		[MethodImpl(MethodImplOptions.InternalCall)]
		public extern virtual void EnableNotification([In] int enable);

		[MethodImpl(MethodImplOptions.InternalCall)]
		public extern virtual void GetState(out uint RunMode, out uint InstallMode, out uint UpdateStatus);

		/// <summary>
		/// UpdateType selects which updates are listed; the result is a COM enumerator walked with
		/// its own methods, not a managed collection.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		public extern virtual void EnumerateUpdates([In] uint UpdateType, [MarshalAs(UnmanagedType.Interface)] out EnumUpdates ppenum);

		[MethodImpl(MethodImplOptions.InternalCall)]
		public extern virtual void GetProgressInfo(out uint type, out uint min, out uint max, out uint current);

		[MethodImpl(MethodImplOptions.InternalCall)]
		public extern virtual void GetNotificationProvider([MarshalAs(UnmanagedType.Interface)] out NotificationProvider provider);

		[MethodImpl(MethodImplOptions.InternalCall)]
		public extern virtual void TriggerUpdateCheck();

		[MethodImpl(MethodImplOptions.InternalCall)]
		public extern virtual void CancelCurrentAction([In] int force);

		[MethodImpl(MethodImplOptions.InternalCall)]
		public extern virtual void StartDownload();

		[MethodImpl(MethodImplOptions.InternalCall)]
		public extern virtual void StartInstall();

		/// <summary>
		/// The interval is an unsigned 64-bit value for both get and set, so it round-trips without
		/// narrowing.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		public extern virtual void GetCheckInterval(out ulong interval);

		[MethodImpl(MethodImplOptions.InternalCall)]
		public extern virtual void SetCheckInterval([In] ulong interval);

		[MethodImpl(MethodImplOptions.InternalCall)]
		public extern virtual void GetAdminPolicies(out uint policies);

		[MethodImpl(MethodImplOptions.InternalCall)]
		public extern virtual void GetLastCheckForUpdate(out ulong lastcheck);

		[MethodImpl(MethodImplOptions.InternalCall)]
		public extern virtual void SetClientContext([In] int nCompatLevel, [In] int nGeneration);

		/// <summary>
		/// Only clientPID goes in; the name, executable and parameters come back as BSTRs that the
		/// marshaller turns into managed strings.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		public extern virtual void StartUserSessionInstall([In] uint clientPID, [MarshalAs(UnmanagedType.BStr)] out string bsUpdateName, [MarshalAs(UnmanagedType.BStr)] out string bsUpdateExecutable, [MarshalAs(UnmanagedType.BStr)] out string bsUpdateParams);

		[MethodImpl(MethodImplOptions.InternalCall)]
		public extern virtual void UserSessionInstallerStarted([In] uint installerPID);

		/// <summary>
		/// The error code and its text are reported together in one call; a null string is passed
		/// as a null BSTR.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		public extern virtual void UserSessionInstallerFinished([In] uint nErrorCode, [In][MarshalAs(UnmanagedType.BStr)] string bsErrorText);

		/// <summary>
		/// Calls made through an IAutoUpdate reference land on these explicit implementations, and
		/// calls on the class type land on the public methods above; both forward to the native
		/// object.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		extern void IAutoUpdate.Pause();

		[MethodImpl(MethodImplOptions.InternalCall)]
		extern void IAutoUpdate.Continue();

		[MethodImpl(MethodImplOptions.InternalCall)]
		extern void IAutoUpdate.ReloadConfig();

		[MethodImpl(MethodImplOptions.InternalCall)]
		extern void IAutoUpdate.GetVersion(out uint versionupper, out uint versionlower);

		[MethodImpl(MethodImplOptions.InternalCall)]
		extern void IAutoUpdate.EnableNotification([In] int enable);

		[MethodImpl(MethodImplOptions.InternalCall)]
		extern void IAutoUpdate.GetState(out uint RunMode, out uint InstallMode, out uint UpdateStatus);

		[MethodImpl(MethodImplOptions.InternalCall)]
		extern void IAutoUpdate.EnumerateUpdates([In] uint UpdateType, [MarshalAs(UnmanagedType.Interface)] out EnumUpdates ppenum);

		[MethodImpl(MethodImplOptions.InternalCall)]
		extern void IAutoUpdate.GetProgressInfo(out uint type, out uint min, out uint max, out uint current);

		[MethodImpl(MethodImplOptions.InternalCall)]
		extern void IAutoUpdate.GetNotificationProvider([MarshalAs(UnmanagedType.Interface)] out NotificationProvider provider);

		[MethodImpl(MethodImplOptions.InternalCall)]
		extern void IAutoUpdate.TriggerUpdateCheck();

		[MethodImpl(MethodImplOptions.InternalCall)]
		extern void IAutoUpdate.CancelCurrentAction([In] int force);

		[MethodImpl(MethodImplOptions.InternalCall)]
		extern void IAutoUpdate.StartDownload();

		[MethodImpl(MethodImplOptions.InternalCall)]
		extern void IAutoUpdate.StartInstall();

		[MethodImpl(MethodImplOptions.InternalCall)]
		extern void IAutoUpdate.GetCheckInterval(out ulong interval);

		[MethodImpl(MethodImplOptions.InternalCall)]
		extern void IAutoUpdate.SetCheckInterval([In] ulong interval);

		[MethodImpl(MethodImplOptions.InternalCall)]
		extern void IAutoUpdate.GetAdminPolicies(out uint policies);

		[MethodImpl(MethodImplOptions.InternalCall)]
		extern void IAutoUpdate.GetLastCheckForUpdate(out ulong lastcheck);

		[MethodImpl(MethodImplOptions.InternalCall)]
		public extern virtual void Notify([In] uint resid);

		[MethodImpl(MethodImplOptions.InternalCall)]
		public extern virtual void EnableManualConfig([In] int enabled);

		/// <summary>
		/// All four proxy settings are passed as BSTRs in one call, so they are set together; the
		/// port is a string, not a number.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		public extern virtual void SetProxy([In][MarshalAs(UnmanagedType.BStr)] string proxyHost, [In][MarshalAs(UnmanagedType.BStr)] string proxyPort, [In][MarshalAs(UnmanagedType.BStr)] string proxyUser, [In][MarshalAs(UnmanagedType.BStr)] string proxyPass);

		/// <summary>
		/// bIsEnabled comes back as an int, followed by the same four settings in the order
		/// SetProxy takes them.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		public extern virtual void GetProxy(out int bIsEnabled, [MarshalAs(UnmanagedType.BStr)] out string proxyHost, [MarshalAs(UnmanagedType.BStr)] out string proxyPort, [MarshalAs(UnmanagedType.BStr)] out string proxyUser, [MarshalAs(UnmanagedType.BStr)] out string proxyPass);
	}
}
