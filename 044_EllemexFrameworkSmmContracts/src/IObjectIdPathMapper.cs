using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace Ellemex.Framework.SmmContracts
{
    #region interface def
    /// <summary>
    /// Provides the functionality of a bidirectional mapping between
    /// media path and objectids.
    /// </summary>
    [Guid("BECD068B-07FB-4063-8177-66127BD9F3D9")]
    [ComVisible(true)]
    public interface IObjectIdPathMapper
    {
        /// <summary>
        /// Gets the media object id of a file.
        /// <para>Does never return null but an object id of type most other.</para>
        /// </summary>
        /// <param name="mediaPath">The path of the file.</param>
        /// <returns></returns>
        MediaObjectId GetObjectId(IMediaPath mediaPath);

        /// <summary>
        /// Gets the object id from a segment of a path generated with the BaseNameConverter, e.g. timestamps of the pictures.
        /// Takes the folder id and the unnormalized baseName without the extension as parameters.
        /// </summary>
        /// <param name="folderId"></param>
        /// <param name="unnormalizedBaseName"></param>
        /// <returns></returns>

        MediaObjectId GetObjectIdFromWindowsBaseName(long folderId, string unnormalizedBaseName);

        /// <summary>
        /// Gets the object id from a segment of a path generated with the BaseNameConverter, e.g. timestamps of the pictures.
        /// Takes the folder id and the baseName without the extension as parameters.
        /// You need to tell whether you are obtaining escaped char or not with this method.
        /// </summary>
        /// <param name="folderId"></param>
        /// <param name="baseName"></param>
        /// <param name="isBaseNameEscaped"></param>
        /// <returns></returns>
        MediaObjectId GetObjectIdFromBaseName(long folderId, string baseName, bool isBaseNameEscaped);

        // get all object ids for a given path in media path app . this is where you se the batchmanagement comes in
        ISimpleIpc SimpleIpc { get; }

        /// <summary>
        /// Hidden from COM; ComGetObjectIds is the untyped COM form.
        /// </summary>
        [ComVisibleAttribute(false)]
        IEnumerable<MediaObjectId> GetObjectIds(IEnumerable<IMediaPath> mediaPathCollection);

        /// <summary>
        /// Renaming refers to a change of the base name. From
        /// an old volume/path/document.pdf to volume/path/book.pdf.
        /// </summary>
        /// <param name="oldMediaPath"></param>
        /// <param name="newMediaPath"></param>
        IMediaObjectIdChange Rename(IMediaPath oldMediaPath, IMediaPath newMediaPath);

        /// <summary>
        /// Moving means that the baseName stays the same, e.g. Document... while the
        /// path changes, like Onedrive/Documents to Alldrive/Building/Documents or something.
        /// </summary>
        /// <param name="oldMediaPath"></param>
        /// <param name="newMediaPath"></param>
        IMediaObjectIdChange Move(IMediaPath oldMediaPath, IMediaPath newMediaPath);

        /// <summary>
        /// Renames the baseName of entries with leaveBaseName in oldEntry to baseName of leaveBaseName in newEntry.
        /// </summary>
        /// <param name="oldPath"></param>
        /// <param name="newPath"></param>
        void RenameFolder(IMediaPath oldPath, IMediaPath newPath);

        /// <summary>
        /// Moves all entries of the oldEntry to newEntry. In old and new entry, the complete
        /// path up to the deepest entry are the same in both.
        /// </summary>
        /// <param name="oldPath"></param>
        /// <param name="newPath"></param>
        void MoveFolder(IMediaPath oldPath, IMediaPath newPath);

        /// <summary>
        /// Deletes all object ids making up the folder.
        /// </summary>
        /// <param name="path"></param>
        void DeleteFolder(IMediaPath path);

        /// <summary>
        /// returns an media path for a media object id
        /// </summary>
        /// <param name="mediaObjectId"></param>
        /// <returns></returns>
        IMediaPath GetPathToObject(MediaObjectId mediaObjectId);


        #region cache coherency

        /// <summary>
        /// Start index for GetChangesBetweenIndexes, as with the other change counters.
        /// </summary>
        long LastChangeIndex { get; }

        // .Net only
        [ComVisibleAttribute(false)]
        IEnumerable<IMediaObjectIdChange> GetChangesBetweenIndexes(long firstIndex, long lastIndex);

        /// <summary>
        /// Untyped COM forms of GetObjectIds and GetChangesBetweenIndexes.
        /// </summary>
        System.Collections.IEnumerable ComGetObjectIds(System.Collections.IEnumerable mediaPathCollection);
        System.Collections.IEnumerable ComGetChangesBetweenIndexes(long firstIndex, long lastIndex);
        #endregion cache coherency
    }

    #endregion interface def
}
