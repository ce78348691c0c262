/*
 * COM-visible contract for a shared recent-files list: files are reported as used, removed or
 * changed, and MaxFilesCount is read and written.
 */
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace Ellemex.Framework.SmmContracts
{
   [ComVisible(true)]
    [Guid("6A80090D-030D-4D5F-86CE-19BB7E3F5C0E")]
    public interface ISharedRecentFiles
    {
        void OnFileUsed(IMediaObjectId fileId);

        /// <summary>
        /// Hidden from COM because generic types cannot cross it; COM callers use ComFileIds
        /// instead.
        /// </summary>
        [ComVisible(false)]
        void OnFilesUsed(IEnumerable<IMediaObjectId> fileIds);

        void OnFileRemoved(IMediaObjectId fileId);

        void OnFileChanged(IMediaObjectId oldFileId, IMediaObjectId newFileId);

        [ComVisible(false)]
        IList<IMediaObjectId> FileIds { get; }

        IEnumerable ComFileIds { get; }

        int MaxFilesCount { get; set; }
    }
}
