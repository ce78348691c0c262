using System;

namespace Ellemex.Framework.Burn.ViewModel
{
	/// <summary>
	/// The virtual drive that burns to an image file instead of a disc. A mounted image becomes
	/// its CurrentDiscInDrive. The burn model provides it (OpticalDevicesProvider.CreateImageRecorder)
	/// and releases its engine resources in Dispose.
	/// </summary>
	public abstract class ImageRecorder : OpticalDevice, IDisposable
	{
		protected ImageRecorder()
		{
			// The name the device name converters know and hide the vendor of.
			VendorName = "Ellemex";
			ProductName = "Image Recorder";
		}

		public override bool IsImageRecorder
		{
			get { return true; }
		}

		/// <summary>
		/// The image file the next burn writes; empty until a burn asks for one.
		/// </summary>
		public string DestinationImageFileName
		{
			get;
			set;
		}

		/// <summary>
		/// Shows the given image compilation as the disc in this recorder.
		/// </summary>
		public abstract void MountImage(ICompilation imageCompilation);

		public abstract void Dispose();
	}
}
