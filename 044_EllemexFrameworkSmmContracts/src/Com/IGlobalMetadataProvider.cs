using System;
using System.Collections;
using System.Runtime.InteropServices;


namespace Ellemex.Framework.SmmContracts.Com
{
    /// <summary>
    /// COM contract: the method and property order makes up the vtable, so members may be added
    /// only at the end and never reordered.
    /// </summary>
    [ComVisible(true)]
    [Guid("3EC20EAD-F57E-40E6-BD69-0036690CA131")]
    [SmmEquivalentComInterface]
    public interface IGlobalMetadataProvider
    {
        //------------
        // Metadaten
        //------------

        /// <summary>
        /// Retrieves metadata for a single item. This is a more efficient 
        /// method than GetManyMetaData for accessing a single item.
        /// </summary>
        /// <param name="mediaPath">The item path parameter.</param>
        /// <param name="keySet">The keyset parameter.</param>
        /// <param name="lastChangeTime">The last change time of the metadata as 
        /// known by the client. If the metadata in the global mds has the same 
        /// timestamp, it is not returned.</param>
        /// <param name="mode">Determines the flavour of the retrieval call.</param>
        /// <returns>Returns an IObjectMetadata instance containing the metadata, 
        /// or null if no metadata could be found.</returns>
        IObjectMetadata GetMetadata(IMediaPath mediaPath, IEnumerable keySet, DateTime lastChangeTime, GmdsUpdate mode);

        /// <summary>
        /// Retrieves metadata for a range of items.
        /// </summary>
        /// <param name="mediaPaths">Collection of item path parameters.</param>
        /// <param name="keySet">The key set parameter.</param>
        /// <param name="lastChangeTimes">Collection of last change times of the metadata as 
        /// known by the client. If the metadata in the global mds has the same 
        /// timestamp, it is not returned.
        /// If the lastChangeTimes are 'null' the latest metadata from the global mds 
        /// will be returned.
        /// The list has to be sorted in the correct order according to the paths.
        /// </param>
        /// <param name="mode">Determines the flavour of the retrieval call.</param>
        /// <returns>Collection of IObjectMetadata instances containing the requested metadata.</returns>
        IEnumerable GetManyMetadata(IEnumerable mediaPaths, IEnumerable keySet, IEnumerable lastChangeTimes, GmdsUpdate mode);

        /// <summary>
        /// Retrieves Metadata of a media file which is currently not existent on the workspace.
        /// </summary>
        /// <param name="mediaPath">Path to the item for which metadata needs to be retrieved.</param>
        /// <param name="keySet">Narrow the metadata retrieved to these keys</param>
        /// <returns>Metadata in the range from <see cref="PredefinedPropertyKey.UserDataFirstIndexedTime"/>
        /// to <see cref="PredefinedPropertyKey.MediaType"/> if one exists for
        /// any of the keys or null if no metadata was available in GMDS. Will return an internally
        /// filled MetaData.ThumbnailFolderPath value, if no tags are stored stored for this file.</returns>
        IObjectMetadata GetMetadataForOfflineFile(IMediaPath mediaPath, IEnumerable keySet);

        /// <summary>
        /// Performs an immediate synchronization with server. Has to be called *always* when syncing is forbidden
        /// in the settings.
        /// </summary>
        void ForceGmdsUpdate();

        /// <summary>
        /// Stores metadata in the ObjectIdPathMapping and the Global Metadata Store.
        /// </summary>
        /// <param name="mediaPath">Path to the media file.</param>
        /// <param name="propertiesToStore">Properties that should be changed in the metadata store.</param>
        void StoreMetadata(IMediaPath mediaPath, IPropertyContainer propertiesToStore, DateTime lastChangeTime);

        /// <summary>
        /// Stores the properties for a media where no Object Id exists in our database, 
        /// because the file is not existent on the workspace.
        /// </summary>
        void StoreMetadataForOfflineFile(IMediaPath mediaPath, IPropertyContainer propertiesToStore);

        /// <summary>
        /// Stores metadata pertaining to the new path of an Object Id that is associated with an old path.
        /// The old mds-entries are also removed in GMDS.
        /// </summary>
        void Rename(IMediaPath oldPath, IMediaPath newPath);

        /// <summary>
        /// Like Rename, only that it can also move files.
        /// </summary>
        void Move(IMediaPath oldPath, IMediaPath newPath);

        /// <summary>
        /// Deletes the metadata store entries for the file(s) at the given mediaPath/directoryPath.
        /// </summary>
        void Delete(IMediaPath mediaPath);

        /// <summary>
        /// Deletes the metadata store entries for the files at the given mediaPaths/directoryPaths.
        /// </summary>
        void DeleteRange(IEnumerable mediaPaths);


        //---------------
        // Registry-Like 
        // configuration
        //---------------

        /// <summary>
        /// Determines if the client library in use has changed since the last call to this method.
        /// </summary>
        /// <returns>True if either DLL was updated and the client was restarted or the server component 
        /// was updated and the client started since, false otherwise.</returns>
        bool LicenseHasChanged();

        // Change notification

        /// <summary>
        /// Returns the highest index committed in the metadata store.
        /// </summary>
        long LastChangeMetadataIndex { get; }

        /// <summary>
        /// Retrieves changes between start and end in the transaction log. All modified 
        /// keys for a specific sync object or changes that affect the sync object are 
        /// reported per transaction up to a specified maximum transaction id (inclusive).
        /// </summary>
        /// <param name="start">Start of transaction range (inclusive).</param>
        /// <param name="end">End of transaction range (inclusive), Use int64.MaxValue if
        /// you want all changes after start.</param>
        /// <param name="keySet">Optional list of keys to filter by. Only changes for these
        /// specific keys affected by the transactions will be reported. Can be null for no filtering.</param>
        /// <param name="parameters">Further parameters. Not used at the time being.</param>
        /// <returns>A dictionary which maps transaction ids to an enumerable list of sync object instances affected by that particular transaction.</returns>
        IDictionary GetChangedMetadata(Int64 start, Int64 end, IEnumerable keySet, IEnumerable parameters);

        /// <summary>
        /// Gets unprocessed Object ID changed transactions between start and end.
        /// </summary>
        /// <param name="start">Start of transaction range (inclusive).</param>
        /// <param name="end">End of transaction range (inclusive), Use int64.MaxValue if
        /// you want all changes after start.</param>
        /// <returns>Transactions of all unprocessed changes before 'end'
        /// as IDictionary&lt;(UInt64 changeIndex; IObjectID objectId)>
        /// OR changeIndex ==  0 and the objectID a new ObjectID when a client should
        /// be notified that no changes are stored or no more unprocessed changes available.
        /// </returns>
        IEnumerable GetChangedObjectIds(Int64 start, Int64 end);

        /// <summary>
        /// Retrieves a collection of those objectIds which were changed after a certain transactionNumber.
        /// When klidb is enabled this also means that transactions, where objects were deleted, are also returned. 
        /// (These transactions need to be notified with the return value of klidb as transactionsId)
        /// </summary>
        /// <param name="start">The first transaction you want to see the changed Objects for.</param>
        /// <param name="end">The last transaction you want to see the changed Objects for.</param>
        /// <param name="parameters">(optional) only used when klidb is enabled: A pair&lt;string,string&gt;
        /// for the volumeUUID and volumePath when a specific volume should be checked.</param>
        /// <returns>
        /// An IDictionary with transactionIds as keys and IObjectChanged-objects as values.
        /// 
        /// IObjectChanged: contains all relevant infos to the changed object. This is one of
        /// three possibilities:
        ///  a) The object wasn't deleted. In this case, there are valid Ids and also mediaPaths
        ///  for the time after the change.
        ///  b) The object was deleted.  In this case, there are valid Ids and mediaPaths
        ///  for the time before the change and object.IsDeleted-flag is set to true and the second
        ///  mediaPath is null.
        ///  c.1) The root (the root object id is shown as one transaction at the end of results), in our case 'My Videos', 
        ///  has changed the sub-libraries:
        ///  if the sub-library is new: in this case the objectId is valid with a valid media path.
        ///  c.2) one of the sub-libraries has been deleted: in that case the objectId is valid, the first media path
        ///  is valid, the second one null and the flag  'IsDeleted' is set to true
        ///  
        /// IDict: can be empty if no changes for the desired volumes are available
        /// when klidb is enabled. If klidb is disabled and no changes are available, IDict will contain a pair
        /// with key 0 and ObjectId value (which represents the root id).
        /// </returns>
        IEnumerable GetMovedMediaFiles(Int64 start, Int64 end, IEnumerable parameters);

        /// <summary>
        /// Returns the highest index committed in the PathMapper.
        /// </summary>
        long LastChangePathMapperIndex { get; }
        #region Global configuration

        /// <summary>
        /// Retrieves the configuration for the Global Metadata Service.
        /// </summary>
        /// <returns>If an entry can be found the return value will contain it.
        /// In all other cases the return value can be null or empty.</returns>
        string GetConfiguration( string key );

        /// <summary>
        /// Stores a key-value pair in the configuration section of the
        /// Global Metadata Service.
        /// </summary>
        void SetConfiguration( string key, string value );

        #endregion
    }

}
