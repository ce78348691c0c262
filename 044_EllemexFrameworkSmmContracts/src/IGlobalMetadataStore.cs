using System;
using System.Collections.Generic;
using Ellemex.Framework.SmmContracts.Com;

namespace Ellemex.Framework.SmmContracts
{
    /// <summary>
    /// Stores and materializes metadata.
    /// </summary>
    public interface IGlobalMetadataStore : IDisposable
    {
        #region materialization

        /// <summary>
        /// Materializes the metadata specified by key from stored metadata package. Note that you
        /// have to pass the change time of the file to ensure
        /// only valid metadata is used.
        /// Upon failure or if no data found a new objectMetadata object is returned.
        ///
        /// Generated midrange and thumbnail images have got the same change time than the file. A certain
        /// theshold is taken care of.
        ///
        /// At this point in Evolve the image dependant properties at least will be discarded
        /// if the files have not the same change time.
        /// </summary>
        /// <param name="objectId"></param>
        /// <param name="fileChangeTime"></param>
        /// <param name="keySet"></param>
        /// <returns></returns>
        IObjectMetadata GetMetadata(MediaObjectId objectId, DateTime fileChangeTime, IEnumerable<IPropertyKey> keySet);

        /// <summary>
        /// Materializes all the metadata specified by key from stored metadata package ignorig any change date and image
        /// dependent properties.
        /// </summary>
        /// <param name="objectId"></param>
        /// <param name="keySet"></param>
        /// <returns> </returns>
        IObjectMetadata GetMetadataForOfflineFile(MediaObjectId objectId, IEnumerable<IPropertyKey> keySet);

        /// <summary>
        /// Materializes all the metadata for given queries.
        /// Returns a dictionary of objectId to metadata pairs.
        /// Queries not resulting in objects or metadata are not in the result list.
        /// </summary>
        /// <param name="queryInfos">The objects to materialize as a collection of an anonymous structure with object id and last change date time</param>
        /// <param name="keySet">The metadata properties to materialize from the objects metadata package</param>
        /// <returns></returns>
        IDictionary<MediaObjectId, IObjectMetadata> GetMetadataForRange(IEnumerable<MetadataQuery> queryInfos, IEnumerable<IPropertyKey> keySet);

        /// <summary>
        /// Returns all existing property keys in any metadata packages of this object id. To avoid iterating a query twice at
        /// least two queries are to be expected anyways in this special case. Note that these keys are not extracted on acquisition.
        /// </summary>
        IEnumerable<IPropertyKey> GetKeys(MediaObjectId objectId);

        #endregion materialization

        #region cache coherency

        /// <summary>
        /// A reader remembers this value and later asks GetChangedObjectIds for the span since
        /// then, to keep its cache current.
        /// </summary>
        long LastChangeIndex { get; }
        IEnumerable<MediaObjectId> GetChangedObjectIds(long start, long end);

        #endregion cache coherency

        #region store

        /// <summary>
        /// Returns the same kind of empty package that GetMetadata returns on a miss.
        /// </summary>
        IObjectMetadata CreateEmptyObjectMetadata(); 
        /// <summary>
        /// Builds an id from a connect file id string; IsEllemexConnectFileId marks such ids by
        /// folder id -7.
        /// </summary>
        IMediaObjectId CreateEllemexConnectMediaObjectId(string ellemexConnectFileId);
        void Store(MediaObjectId objectId, IObjectMetadata metadata);
        void StoreRange(IDictionary<MediaObjectId, IObjectMetadata> objectMetadataSet);
        /// <summary>
        /// Removes only the pieces given in the metadata; Delete below removes the whole object.
        /// </summary>
        void DeleteMetadata(MediaObjectId objectId, IObjectMetadata metadata); // deletes pieces from the metadata
        void Delete(MediaObjectId objectId); // deletes complete object for id; be careful!
        void DeleteRange(IEnumerable<MediaObjectId> objectIds);

        #endregion

        #region info

        string Version { get; }
        Guid Identifier { get; }
        /// <summary>
        /// Moves stored data to the new id, as after a rename or move reported by the path mapper.
        /// </summary>
        void ApplyChange(MediaObjectId oldObjectId, MediaObjectId newObjectId);
        /// <summary>
        /// Batch form of ApplyChange; each change carries old and new ids and a timestamp.
        /// </summary>
        void ApplyChanges(IEnumerable<IMediaObjectIdChange> changeSet);
        #endregion

        #region path handling

        /// <summary>
        /// Gives the path where a file-valued property is stored; the file may not exist yet.
        /// </summary>
        IMediaPath GetStorageFile(MediaObjectId mediaObjectId, IPropertyKey propertyKey);
        /// <summary>
        /// Records the new modification date and source, so that GetFile can match it later.
        /// </summary>
        void SetFileChanged(MediaObjectId mediaObjectId, IPropertyKey propertyKey, DateTime fileModificationDate, PropertySource source);

        /// <summary>
        /// Gets the file for a given object by it's id and a property key.
        /// Could return null if no file is present.
        /// </summary>
        /// <param name="mediaObjectId">The objects id.</param>
        /// <param name="propertyKey">A property representing an file's path.</param>
        /// <param name="fileModificationDate">The date the specified file is stored with.</param>
        /// <returns>The requested file or null if there is none.</returns>
        /// <example>GetFile(MediaObjectId id, EllemexPropertyKey.AudioContentUri, modificationDate)</example>
        IMediaPath GetFile(MediaObjectId mediaObjectId, IPropertyKey propertyKey, DateTime fileModificationDate);

        #endregion
        /// <summary>
        /// When not given, the threshold is 600; its unit is not stated here.
        /// </summary>
        IGlobalMetadataStoreWriter GetGmdsWriter(int threshold = 600);
        #region misc

        /// <summary>
        /// Checks if the product license has changed since the service was started and the service should terminate yet.
        /// </summary>
        /// <returns>True if the license checkout was made on this method call.</returns>
        bool LicenseHasChanged(); // --> ELTERIX-648
        #endregion

        #region configuration
        /// <summary>
        /// Key and value are plain strings, stored with the same key scheme on the provider side.
        /// </summary>
        string GetConfiguration(string key);
        void SetConfiguration(string key, string value); // --> ELTERIX-429

        #endregion

        #region change notifications

        /// <summary>
        /// Marked as not for COM, so COM clients poll LastChangeIndex instead.
        /// </summary>
        [SmmNoComMethod]
        event GlobalMetadataChangedEventHandler MetadataChanged;
        #endregion change notifications
    }

    /// <summary>
    /// A writer from GetGmdsWriter; ForceUpdate flushes what Store has gathered.
    /// </summary>
    public interface IGlobalMetadataStoreWriter
    {
        void Store(MediaObjectId objectId, IObjectMetadata metadata);
        void ForceUpdate();
    }
}
