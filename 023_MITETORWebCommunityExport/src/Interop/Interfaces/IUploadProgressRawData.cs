using System.Runtime.InteropServices;

namespace MITETOR.WebCommunity.Export.Interop.Interfaces
{
	/// <summary>
	/// Raw (without localization) data for upload progress info.
	/// </summary>
	[Guid("51E52ECE-A5D6-491b-8DBD-BA4D7C011A3E")]
	[ComVisible(true)]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	public interface IUploadProgressRawData
	{
		/// <summary>
		/// Current item's number.
		/// </summary>
		int CurrentItemNo { get; }

		/// <summary>
		/// Current item's title.
		/// </summary>
		string CurrentTitle { get; }

		/// <summary>
		/// Percentage already sent.
		/// </summary>
		int PercentageSent { get; }

		/// <summary>
		/// Community's name.
		/// </summary>
		string CommunityName { get; }

		/// <summary>
		/// Remaining time, in seconds.
		/// </summary>
		long TimeLeft { get; }

		/// <summary>
		/// Total upload item count.
		/// </summary>
		int TotalItemCount { get; }

		/// <summary>
		/// Tranfer rate in Megabytes per second.
		/// </summary>
		double TransferRate { get; }
	}
}
