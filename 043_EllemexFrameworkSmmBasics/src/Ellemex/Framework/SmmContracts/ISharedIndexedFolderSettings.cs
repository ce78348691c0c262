/*
 * COM-visible contract for a shared list of folder ids plus two indexing flags; folders are added,
 * removed, cleared, or re-keyed when an id changes.
 */
using System.Collections.Generic;
using System.Collections;
using System.Runtime.InteropServices;

namespace Ellemex.Framework.SmmContracts
{
    [ComVisible(true)]
    [Guid("7CDEE7DE-4060-482D-B556-849F371EA2ED")]
    public interface ISharedIndexedFolderSettings
    {
        void AddFolder(IMediaObjectId folderId);

        /// <summary>
        /// Generic types cannot cross COM, so this member and FolderIds are hidden, and
        /// ComFolderIds gives COM callers a non-generic view.
        /// </summary>
        [ComVisible(false)]
        void AddFolders(IEnumerable<IMediaObjectId> folderIds);

        void RemoveFolder(IMediaObjectId folderId);

        void Clear();

        void MediaObjectIdsChanged(IMediaObjectId oldId, IMediaObjectId newId);

        [ComVisible(false)]
        IList<IMediaObjectId> FolderIds { get; }

        IEnumerable ComFolderIds { get; }

        bool IndexSmallFiles { get; set; }

        bool IncludeWindowsLibrary { get; set; }
    }
}
