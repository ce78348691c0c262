using System;
using System.Runtime.InteropServices;
using System.Windows;

namespace MITETOR.WebCommunity.Export.Interop.Interfaces
{
	/// <summary>
	/// The interface that enables the application to directly
	/// interact with Communities' export module.
	/// </summary>
	[Guid("56d34ecd-0228-4150-b5df-4b6b72ecd56b")]
	[ComVisible(true)]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	public interface ICommunityExport
	{
        /// <summary>
        /// Raised when the export view closes.
        /// </summary>
        event Action CommunityExportDidClose;
        /// <summary>
        /// UploadWillStart and UploadDidFinish bracket an upload, and UploadProgressCallback
        /// reports progress in between.
        /// </summary>
        event Action UploadWillStart;
        event Action UploadDidFinish;
        /// <summary>
        /// Event that denotes a progress of the upload.
        /// </summary>
        event Action<IUploadProgressInfo> UploadProgressCallback;
        /// <summary>
        /// The host receives the items that must be transcoded. After converting them, it calls
        /// UpdateTranscodedMediaItemsAndUpload so their transcoded flag is updated and the upload
        /// goes ahead. Without that call these items are not uploaded through this path. Show and
        /// ShowDialog take the same item array and differ only in modality, as their names state.
        /// </summary>
        event Action<IFileMediaItem[]> MediaItemsNeedTranscoding;
        /// <summary>
        /// The owner of the currently visible view.
        /// </summary>
        Window Owner { get; set; }
        /// <summary>
        /// Brings the view to front.
        /// </summary>
        /// <returns><c>true</c> if activation was successful.</returns>
        bool Activate();
        /// <summary>
        /// Closes the view.
        /// </summary>
        void Close();
        /// <summary>
        /// Hides the view.
        /// </summary>
        void Hide();
        /// <summary>
        /// Cancels upload to Communities.
        /// </summary>
        void Cancel();

        /// <summary>
        /// Shows the window with supplied media items for <see cref="ICommunityExport"/> consumer (usually, C++).
        /// </summary>
        /// <param name="mediaItems">Media items to upload.</param>
        void Show(IFileMediaItem[] mediaItems);
        /// <summary>
        /// Shows the window with supplied media items for <see cref="ICommunityExport"/> consumer (usually, C++).
        /// </summary>
        /// <param name="mediaItems">Media items to upload.</param>
        void ShowDialog(IFileMediaItem[] mediaItems);

        /// <summary>
        /// Retrieves the array of upload transfer results for upload media items.
        /// </summary>
        /// <returns>An array of all upload results for the last upload session.</returns>
        ITransferResultItem[] ObtainTransferResults();

        /// <summary>
        /// Notifies Export view to update media items transcoded flag and upload them.
        /// </summary>
        void UpdateTranscodedMediaItemsAndUpload();
	}
}
