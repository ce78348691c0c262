using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace Ellemex.Framework.SmmContracts.Com
{
    /// <summary>
    /// Provides metadata retrieved from the metadata provider to the components
    /// that need the data. 
    /// </summary>
    /// <remarks>
    /// This interface provides basic access. It is also available as an XML store. 
    /// </remarks>
    [Guid("87CE5662-BF3B-48DB-A261-125F6DC71D17")]
    [ComVisible(true)]
    [SmmEquivalentComInterface]
    public interface IGlobalMetadataStore : IDisposable
    {
        /// <summary>
        /// Gets the metadata object of a specified media item and information set.
        /// </summary>
        /// <param name="objectId">the object id of the media item.</param>
        /// <param name="keySet">a set of metadata keys.</param>
        /// <param name="fileChangeTime">the change time of the file the media item contains.</param>
        /// <returns>the requested meta data.</returns>
        /// <remarks>
        /// This method blocks until the required data is available, i.e. it should 
        /// be called from a background thread only.
        /// </remarks>
        IObjectMetadata GetMetadata(MediaObjectId objectId, DateTime fileChangeTime, IEnumerable keySet);

        /// <summary>
        /// Gets the metadata object of a specified media item and information set.
        /// </summary>
        /// <param name="objectId">the object id of the media item.</param>
        /// <param name="keySet">a set of metadata keys.</param>
        /// <returns>the requested meta data.</returns>
        /// <remarks>
        /// This method blocks until the required data is available, i.e. it should 
        /// be called from a background thread only.
        /// </remarks>
        IObjectMetadata GetMetadataForOfflineFile(MediaObjectId objectId, IEnumerable keySet);

        /// <summary>
        /// Gets the metadata objects of a query info set. It overrides the FileChanged property of the query infos!
        /// </summary>
        /// <param name="queryInfos">a set of query infos.</param>
        /// <param name="keySet">a set of metadata keys.</param>
        /// <returns>the requested meta data.</returns>
        /// <remarks>
        /// This method blocks until the required data is available, i.e. it should 
        /// be called from a background thread only.
        /// </remarks>
        IDictionary GetMetadataForRange(IEnumerable queryInfos, IEnumerable keySet);

        /// <summary>
        /// Enumerates all keys available for a specified media item.
        /// </summary>
        /// <param name="objectId">the object id of the media item.</param>
        /// <returns>the set of metadata keys for the media item.</returns>
        IEnumerable GetKeys(MediaObjectId objectId);

        /// <summary>
        /// Gets the last change index of the GMDS.
        /// </summary>
        /// <returns>the last change index.</returns>
        long LastChangeIndex { get; }
        /// <summary>
        /// Gets the change set for this store, starting at start (including start),
        /// ending at end (including end).
        /// </summary>
        /// <param name="start">the start index.</param>
        /// <param name="end">the end index.</param>
        /// <returns>the change set (<see cref="Ellemex.Framework.SmmContracts.Com.IChangedObjectId"/>).</returns>
        /// <remarks>
        /// If start == end, an empty list will be returned. If start is greater than end, an exception should
        /// be thrown. If start is greater than LastChangeIndex, this method will block until the specified index
        /// is available.
        /// </remarks>
        IEnumerable GetChangedObjectIds(long start, long end);

        /// <summary>
        /// Creates an empty metadata object that can be filled or assigned.
        /// </summary>
        /// <returns>an empty metadata object.</returns>
        IObjectMetadata CreateEmptyObjectMetadata();
        /// <summary>
        /// Create an ID for a EllemexConnect file that is not on disc locally.
        /// </summary>
        /// <param name="ellemexConnectFileId">the EllemexConnect Id.</param>
        /// <returns>The ID to use for storing and fetching metadata</returns>
        IMediaObjectId CreateEllemexConnectMediaObjectId(String ellemexConnectFileId);

        /// <summary>
        /// Stores the specified meta data and identifiers.
        /// </summary>
        /// <param name="objectId">the media item's object identifier.</param>
        /// <param name="metadata">the meta data object to store.</param>
        void Store(MediaObjectId objectId, IObjectMetadata metadata);

        /// <summary>
        /// Store several thumbnails in one call.
        /// Parameter version is important for scenarios with applications versions that do not support
        /// multiple thumbnails per file and thumbnail size.
        /// Then the version must be changed such that the application cannot read the data (to avoid crashes).
        /// Example: Thumbnail of full screen size is standard. SecondScreen knows the multiple thumbnails and wants
        /// to store additionally a larger thumbnail.
        /// </summary>
        /// <param name="objectMetadataSet">the set of metadata (Dictionary <MediaObjectId, IObjectMetadata> <see cref="Ellemex.Framework.SmmContracts.Com.IObjectMetadata"/>).</param>
        [SmmEquivalentNetParameter("objectMetadataSet", typeof(IDictionary<MediaObjectId, IObjectMetadata>))]
        void StoreRange(IDictionary objectMetadataSet);

        /// <summary>
        /// Deletes the meta data of a specified media item by the specified meta data key.
        /// </summary>
        /// <param name="objectId">the object identifier of the media item.</param>
        /// <param name="metadata">the meta data to delete.</param>
        void DeleteMetadata(MediaObjectId objectId, IObjectMetadata metadata);

        /// <summary>
        /// Deletes all objects of a specified media item.
        /// </summary>
        /// <param name="objectId">the object identifier of the media item.</param>
        void Delete(MediaObjectId objectId);

        /// <summary>
        /// Deletes all objects of the specified media items.
        /// </summary>
        /// <param name="objectIds">the object identifiers of the media items</param>
        /// <remarks>
        /// Multiple calls with collections of exactly 1 item do NOT replace a call with a collection of more than 1 item. 
        /// Internal optimization exists that is not used in multiple calls with 1 element collections.
        /// </remarks>
        void DeleteRange(IEnumerable objectIds);

        /// <summary>
        /// Gets the version of the store. Can be used to establish communication channels to different versions
        /// of the GMDS. Equal or newer versions will respond otherwise they will not answer, resulting in a
        /// time out.
        /// </summary>
        /// <returns>a version number.</returns>
        String Version { get; }

        /// <summary>
        /// Gets the unique identifier of the store.
        /// </summary>
        /// <returns>a unique identifier.</returns>
        Guid Identifier { get; }

        /// <summary>
        /// Applies a change set made in another GMDS.
        /// </summary>
        /// <param name="oldObjectId">the old object id.</param>
        /// <param name="newObjectId">the new object id.</param>
        void ApplyChange(MediaObjectId oldObjectId, MediaObjectId newObjectId);
        /// <summary>
        /// Applies change set. ChangedObjectIds must have exactly one old ID, so no merging for multiple sources!
        ///
        /// Paired changes (i.e. c1: oldId -> newId, c2: newId -> oldId) must NOT be in one applyChanges call!
        /// </summary>
        /// <param name="changeSet">the changes to apply.</param>
        void ApplyChanges(IEnumerable changeSet);
 

#region  "Access media item files"

        /// <summary>
        /// Returns the path to the file that stores the metadata value of the specified key and object id.
        /// </summary>
        IMediaPath GetStorageFile(MediaObjectId mediaObjectId, IPropertyKey propertyKey);

        /// <summary>
        /// Marks a file as changed.
        /// </summary>
        void SetFileChanged(MediaObjectId mediaObjectId, IPropertyKey propertyKey, DateTime fileModificationDate, PropertySource source);

        /// <summary>
        /// Returns a processed metadata file (downloaded if necessary).
        ///
        /// </summary>
        IMediaPath GetFile(MediaObjectId mediaObjectId, IPropertyKey propertyKey, DateTime fileModificationDate);

#endregion
        /// <summary>
        /// Get a batched GMDS writer, that batched write requests and periodically stores
        /// them into the GMDS. Please note that the writer is not thread-safe, hence you need
        /// to syncronize write operations to this store of you use it from multiple threads
        /// </summary>
        /// <param name="threshold">
        /// The threshold how long changes are cached before writing them to the file system
        /// triggers writing to the database </param>
        /// <returns>
        /// A writer object that offers a batched interface to write GMDS data
        /// </returns>
        IGlobalMetadataStoreWriter GetGmdsWriter(int threshold = 600);
        /// <summary>
        /// Determines whether the license to access the store changed
        /// </summary>
        /// <returns>
        /// True if license was changed</returns>
        bool LicenseHasChanged();

        // Access the configuration storage of the GMDS
        // Is currently used for the configuration of the thumbnail extraction restriction
        string GetConfiguration(string key);
        /// <summary>
        /// Configuration values are plain strings keyed by name; callers agree on the key and parse
        /// the value themselves.
        /// </summary>
        void SetConfiguration(string key, string value);
    }
}
