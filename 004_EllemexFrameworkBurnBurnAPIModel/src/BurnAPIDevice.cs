using BurnAPILib;
using Ellemex.Framework.Burn.ViewModel;

namespace Ellemex.Framework.Burn.BurnAPIModel
{
	/// <summary>
	/// A drive of the burn engine. The device's identity and abilities are read once from the
	/// engine; the disc in it is kept up to date by the devices provider.
	/// </summary>
	public class BurnAPIDevice : OpticalDevice
	{
		internal BurnAPIDevice(IOpticalDevice deviceHandle)
		{
			AssosiatedBurnEngineDeviceHandle = deviceHandle;
			VendorName = deviceHandle.GetVendorName();
			ProductName = deviceHandle.GetProductName();
			UniqueMountID = deviceHandle.GetDevicePath();
			if (!string.IsNullOrEmpty(UniqueMountID))
				DriveLetter = char.ToUpperInvariant(UniqueMountID[0]);
			// Both drive status enums list the same states in the same order.
			CurrentDriveStatus = (DriveStatus)deviceHandle.GetDriveStatus();
			foreach (BurnAPIMediaType writable in deviceHandle.GetWriteSupport())
			{
				// The media type values are equal in both enums; each family also gets its
				// wildcard (1xx -> MT_CD_ANY, 2xx -> MT_DVD_ANY, 3xx -> MT_BD_ANY).
				MediaWriteSupport.Add((MediaType)writable);
				int family = (int)writable / 100;
				if (family >= 1 && family <= 3)
					MediaWriteSupport.Add((MediaType)(399 + family));
			}
		}

		/// <summary>
		/// The engine's device, used for burning, erasing, ejecting and locking the tray.
		/// </summary>
		internal IOpticalDevice AssosiatedBurnEngineDeviceHandle
		{
			get;
			private set;
		}
	}
}
