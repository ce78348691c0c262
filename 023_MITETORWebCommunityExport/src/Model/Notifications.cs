/*
 * Holds the fixed notification names for the export workflow and the key under which media item
 * IDs travel in notification data.
 */
using System.Windows;

namespace MITETOR.WebCommunity.Export.Model
{
	/// <summary>
	/// Each name is prefixed with the export namespace, which keeps it apart from notifications
	/// posted by other parts of the program.
	/// </summary>
	public static class Notifications
	{
		public static readonly string UploadWillStart = "MITETOR.WebCommunity.Export.UploadWillStartNotification";
		public static readonly string UploadDidFinish = "MITETOR.WebCommunity.Export.UploadDidFinishNotification";
		public static readonly string DialogDidClose = "MITETOR.WebCommunity.Export.DialogDidCloseNotification";
		public static readonly string UploadProgessUpdated = "MITETOR.WebCommunity.Export.UploadProgessUpdatedNotification";
		public static readonly string MediaItemsNeedTranscoding = "MITETOR.WebCommunity.Export.MediaItemsNeedTranscodingNotification";
		public static readonly string TranscodingDone = "MITETOR.WebCommunity.Export.TranscodingDoneNotification";
		public static readonly string CancelRequestReceived = "MITETOR.WebCommunity.Export.CancelRequestReceivedNotification";
	}


	/// <summary>
	/// Keys for entries in the data dictionary that goes with a notification.
	/// </summary>
	public static class NotificationDataKeys
	{
		public static readonly string MediaItemIDsKey = "MediaItemIDs";
	}
}
