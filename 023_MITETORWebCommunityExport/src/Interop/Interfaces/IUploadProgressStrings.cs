using System.Runtime.InteropServices;

namespace MITETOR.WebCommunity.Export.Interop.Interfaces
{
	/// <summary>
	/// Localized strings pertaining to upload progress info.
	/// </summary>
	[Guid("2C99DB57-2F62-48c5-A388-6CE6894FDBE8")]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	[ComVisible(true)]
	public interface IUploadProgressStrings
	{
		/// <summary>
		/// Gets the "Uploading to" localized string.
		/// </summary>
		string UploadingTo { get; }

		/// <summary>
		/// Gets the "Title" localized string.
		/// </summary>
		string TitleLabel { get; }

		/// <summary>
		/// Gets the "Item(0) of N is uploading" localized string.
		/// </summary>
		string ItemXofNisUploading { get; }

		/// <summary>
		/// Gets the "File size" localized string.
		/// </summary>
		string FileSize { get; }

		/// <summary>
		/// Gets the "Speed" localized string.
		/// </summary>
		string Speed { get; }

		/// <summary>
		/// Gets the "Remaining time" localized string.
		/// </summary>
		string RemainingTime { get; }
	}
}
