/*
 * Declares the IAutoUpdate COM interface by its interface id. Because it is IUnknown-based, its
 * methods are bound by vtable slot in declaration order, so members must not be reordered,
 * inserted or removed.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
namespace AlleNex.Interop
{
	[ComImport]
	[Guid("C0D54ABD-A971-49E5-9A8D-797DBFFAA57D")]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	public interface IAutoUpdate
	{
		/// <summary>
		/// Pause takes the first slot after the three IUnknown methods.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		void Pause();

		[MethodImpl(MethodImplOptions.InternalCall)]
		void Continue();

		[MethodImpl(MethodImplOptions.InternalCall)]
		void ReloadConfig();

		/// <summary>
		/// Each void method keeps the default signature mapping, so a failing HRESULT from the
		/// native side is thrown as an exception instead of being returned.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		void GetVersion(out uint versionupper, out uint versionlower);

		[MethodImpl(MethodImplOptions.InternalCall)]
		void EnableNotification([In] int enable);

		[MethodImpl(MethodImplOptions.InternalCall)]
		void GetState(out uint RunMode, out uint InstallMode, out uint UpdateStatus);

		[MethodImpl(MethodImplOptions.InternalCall)]
		void EnumerateUpdates([In] uint UpdateType, [MarshalAs(UnmanagedType.Interface)] out EnumUpdates ppenum);

		[MethodImpl(MethodImplOptions.InternalCall)]
		void GetProgressInfo(out uint type, out uint min, out uint max, out uint current);

		[MethodImpl(MethodImplOptions.InternalCall)]
		void GetNotificationProvider([MarshalAs(UnmanagedType.Interface)] out NotificationProvider provider);

		[MethodImpl(MethodImplOptions.InternalCall)]
		void TriggerUpdateCheck();

		[MethodImpl(MethodImplOptions.InternalCall)]
		void CancelCurrentAction([In] int force);

		[MethodImpl(MethodImplOptions.InternalCall)]
		void StartDownload();

		[MethodImpl(MethodImplOptions.InternalCall)]
		void StartInstall();

		[MethodImpl(MethodImplOptions.InternalCall)]
		void GetCheckInterval(out ulong interval);

		[MethodImpl(MethodImplOptions.InternalCall)]
		void SetCheckInterval([In] ulong interval);

		[MethodImpl(MethodImplOptions.InternalCall)]
		void GetAdminPolicies(out uint policies);

		[MethodImpl(MethodImplOptions.InternalCall)]
		void GetLastCheckForUpdate(out ulong lastcheck);
	}
}
