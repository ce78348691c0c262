using System;
using System.Collections;
using System.Runtime.InteropServices;

namespace Ellemex.Framework.SmmContracts.Com
{
    /// <summary>
    /// Provides thumbnail data retrieved from the metadata provider to applications. 
    /// </summary>
    [Guid("901B83E8-8E56-41F7-B7C8-066742078BD9")]
    [ComVisible(true)]
    [SmmEquivalentComInterface]
    public interface IGlobalStreamThumbnailProvider
    {
        /// <summary>
        /// Gets a thumbnail stream for the specified source media item.
        /// If the thumbnail is not present in the store, it should be fetched from the
        /// thumbnail backend. 
        /// </summary>
        /// <param name="query">The query information</param>
        /// <returns>An IStream (aka System.Runtime.InteropServices.ComTypes.IStream) that provides the requested binary thumbnail data.</returns>
        [SmmNoDotNetMethod]
        IntPtr GetComThumbnailStream(IThumbnailQuery query);

        /// <summary>
        /// Puts a thumbnail to the meta data store. If another thumbnail is already 
        /// present for the source media item, the new thumbnail will replace the old
        /// thumbnail. 
        /// </summary>
        /// <param name="sourceId">The ID of the source media item.</param>
        /// <param name="size">The size of the thumbnail.</param>
        /// <param name="fileModificationTime">The modification time of the source media item.</param>
        /// <param name="thumbnail">The managed object (must be a reference to IPicture aka stdole.IPictureDisp) or empty bytes inside an managed object for thumbnail deletion.</param>
        void PutThumbnail(IMediaObjectId sourceId, ThumbnailSize size, DateTime fileModificationTime, [MarshalAs(UnmanagedType.IUnknown)] object thumbnail);

        /// <summary>
        /// Returns a success flag for creating thumbnails that match the query.
        /// </summary>
        bool CreateThumbnails(IThumbnailQuery query);

        /// <summary>
        /// Delete all thumbnail present for the source media item.
        /// If no thumbnail is present nothing happens. 
        /// </summary>
        /// <param name="sourceId">The ID of the source media item for which to delete the thumbnail.</param>
        void Delete(IMediaObjectId sourceId);

        /// <summary>
        /// Rename and Move both take the old and new media paths of a source file.
        /// </summary>
        void Rename(IMediaPath oldPath, IMediaPath newPath);
        void Move(IMediaPath oldPath, IMediaPath newPath);

        /// <summary>
        /// Reports whether the license to access the store changed, as on the metadata store.
        /// </summary>
        bool LicenseHasChanged();

        /// <summary>
        /// Latest change index; together with the next method it lets a reader fetch only changes
        /// since the index it last saw.
        /// </summary>
        long LastChangeIndex { get; }
        /// <summary>
        /// Returns the changes recorded between the two given indexes.
        /// </summary>
        IEnumerable GetChangesBetweenIndexes(long firstIndex, long lastIndex);
   }
}
