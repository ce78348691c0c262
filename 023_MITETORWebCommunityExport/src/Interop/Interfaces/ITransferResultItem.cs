using System.Runtime.InteropServices;

namespace MITETOR.WebCommunity.Export.Interop.Interfaces
{
	/// <summary>
	/// Represents upload transfer result of an item.
	/// </summary>
	[Guid("304b38c6-bdc2-455f-9457-b92fee3f27a1")]
	[ComVisible(true)]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	public interface ITransferResultItem
	{
		/// <summary>
		/// File name.
		/// </summary>
		string FileName { get; }

		/// <summary>
		/// "true" if the upload was successful, "false" otherwise.
		/// </summary>
		bool TransferSuccessful { get; }

		/// <summary>
		/// Error or success message (if exists).
		/// </summary>
		string Message { get; }
	}
}
