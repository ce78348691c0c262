using System.Runtime.InteropServices;

namespace MITETOR.WebCommunity.Export.Interop.Interfaces
{
	/// <summary>
	/// Pairs raw numbers with localized labels, so a COM host can build progress text without its
	/// own localization.
	/// </summary>
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	[ComVisible(true)]
	[Guid("D6D9E3B7-0D71-46ed-9D66-4A8DD23D00EB")]
	public interface IUploadProgressInfo
	{
		/// <summary>
		/// Raw (without localization) data.
		/// </summary>
		IUploadProgressRawData RawData { get; }

		/// <summary>
		/// Localized strings.
		/// </summary>
		IUploadProgressStrings Strings { get; }
	}
}
