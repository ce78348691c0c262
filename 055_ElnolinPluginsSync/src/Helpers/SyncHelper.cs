/*
 * Groups two gate checks for sync: a license feature query and a device extension that tolerates
 * null.
 */
using Ellemex.DeviceManagerLibrary;
using Ellemex.License;
using Elnolin.Sdk.Helper;

namespace Elnolin.Plugins.Sync.Helpers
{
	public static class SyncHelper
	{
		public static bool IsMoveitPluginEnabled
		{
			get
			{
				return LicenseHelper.IsFeatureAvailable(LicenseLimitationId.MvitBase);
			}
		}

		public static bool IsSyncSupported(this DeviceItem device)
		{
			// A null device yields false rather than throwing.
			return device != null && device.IsSyncSupported;
		}
	}
}
