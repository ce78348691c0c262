/*
 * Contract for the part that runs an upload. Media items are registered, and the upload can be
 * cancelled or resumed after transcoding. Start, finish, progress, transcoding needs and
 * completion are reported through events whose delegate types match those of ICommunityExport.
 */
using MITETOR.Utils.Client.Interface;
using MITETOR.WebCommunity.Core.Interfaces;
using MITETOR.WebCommunity.Export.Interop.Interfaces;
using System;
using System.Collections.Generic;

namespace MITETOR.WebCommunity.Export.Model.Interfaces
{
    public interface ICommunityExportCommunicator
    {
        event Action DoAfterUpload;
        event Action DoBeforeUpload;
        event Action<IFileMediaItem[]> DoIfMediaItemsNeedTranscoding;
        event Action DoWhenDone;
        event Action<IUploadProgressInfo> DoWhenUploadProgressIsAvailable;

        void RegisterMediaItems(IList<IMediaItem> mediaItems);
        void CancelUpload();
        void UpdateTranscodedMediaItemsAndUpload();
    }
}
