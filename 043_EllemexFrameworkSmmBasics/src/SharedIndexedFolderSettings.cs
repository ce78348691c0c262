using System;
using System.Collections.Generic;
using System.Linq;
using Ellemex.Framework.SmmContracts;
using Ellemex.Framework.SmmBasics.Extensions;

namespace Ellemex.Framework.SmmBasics
{
    /// <summary>
    /// Indexed folder settings shared between programs; subclasses fix the store id and the IPC
    /// message they use.
    /// </summary>
    public abstract class IndexedFolderSettings : IPropertyContainerStorable
    {
        private MediaObjectIdList folderListInternal;
        private IPropertyKey indexSmallFilesKey = PropertyKeyFactory.CreateFromCustomKey("indexSmallFiles");
        private IPropertyKey includeWindowsLibraryKey = PropertyKeyFactory.CreateFromCustomKey("includeWindowsLibrary");

        protected IndexedFolderSettings()
        {
            // With moveToFrontIfExisting off, adding a folder already in the list keeps its place,
            // and the list is not capped unless UseMaxCount is set.
            folderListInternal = new MediaObjectIdList("IndexedFolderSettings", false);
        }

        public SharedObjectId Id
        {
            get;
            protected set;
        }

        public SimpleIpcMessage ChangeMessageId
        {
            get;
            protected set;
        }

        //HINT: not MOST beautiful solution as it smells of a design bug in IPropertyContainerStorable but currently there is no other way
        public abstract IndexedFolderSettings Create();

        //HINT: we would like to have a constructor with this code but since a virtual method was called in the constructor coverity is complaining
        public abstract void Initialize();

        public IList<IMediaObjectId> FolderList
        {
            get
            {
                return folderListInternal.MediaObjectIds;
            }
        }
        
        public MediaObjectIdList Folders
        {
            get
            {
                return folderListInternal;
            }
        }

        public bool IndexSmallFiles
        {
            get;
            set;
        }

        public bool IncludeWindowsLibrary
        {
            get;
            set;
        }

        public void ToPropertyContainer(IPropertyContainer container)
        {
            if (container == null)
            {
                throw new ArgumentNullException("container");
            }

            container.SetBoolean(indexSmallFilesKey, IndexSmallFiles);
            container.SetBoolean(includeWindowsLibraryKey, IncludeWindowsLibrary);

            folderListInternal.AddToPropertyContainer(container);
        }

        public void FromPropertyContainer(IPropertyContainer container)
        {
            if (container == null)
            {
                throw new ArgumentNullException("container");
            }

            IndexSmallFiles = container.GetBoolean(indexSmallFilesKey);
            IncludeWindowsLibrary = container.GetBoolean(includeWindowsLibraryKey);

            folderListInternal.ReadFromPropertyContainer(container);
        }

        /// <summary>
        /// Merges the other IndexedFolderSettings into this one
        /// </summary>
        public void Merge(IndexedFolderSettings settings)
        {
            if (settings == null)
            {
                throw new ArgumentNullException("settings");
            }

            // Merge folder lists
            folderListInternal.Add(settings.folderListInternal.MediaObjectIds);
        }
    }

    class IndexedFolderSettingsConsumer : IndexedFolderSettings
    {
        public IndexedFolderSettingsConsumer()
        {
            Id = SharedObjectId.IndexedFolderSettingsConsumer;
            ChangeMessageId = SimpleIpcMessage.SharedDataStoreIndexedFolderSettingsConsumerChanged;
        }

        public override IndexedFolderSettings Create()
        {
            return new IndexedFolderSettingsConsumer();
        }

        public override void Initialize()
        {
        }
    }

    class IndexedFolderSettingsAdvancedHobbyist : IndexedFolderSettings
    {
        public IndexedFolderSettingsAdvancedHobbyist()
        {
            Id = SharedObjectId.IndexedFolderSettingsAdvancedHobbyist;
            ChangeMessageId = SimpleIpcMessage.SharedDataStoreIndexedFolderSettingsAdvancedHobbyistChanged;
        }

        public override IndexedFolderSettings Create()
        {
            return new IndexedFolderSettingsAdvancedHobbyist();
        }

        public override void Initialize()
        {
        }
    }

    public class SharedIndexedFolderSettings : ISharedIndexedFolderSettings, ISharedDataStoreObject
    {
        #region local member
        private IndexedFolderSettings folderSettings;
        private SharedDataStoreObject<IndexedFolderSettings> sharedDataStoreIndexedFolderSettings;
        #endregion // local member

        /// <summary>
        /// The store object is created lazily on first use, which also reads the saved data.
        /// </summary>
        protected SharedIndexedFolderSettings(IndexedFolderSettings indexFolderSetting)
        {
            folderSettings = indexFolderSetting;
        }

        #region ISharedDataObject

        /// <summary>
        /// stores to disk and fires datachanged event to notify other apps
        /// </summary>
        public void Store()
        {
            try
            {
                SharedDataStoreIndexedFolderSettings.Store();
            }
            catch (SharedDataStoreException)
            {
                // Create gives a new instance of the same subclass, so the retry uses the same
                // store id.
                IndexedFolderSettings storable = IndexedFolderSettings.Create();
                SharedIndexedFolderSettings newSharedStorable = new SharedIndexedFolderSettings(storable);
                newSharedStorable.Retrieve();
                storable.Merge(IndexedFolderSettings);
                // A second conflict in this retry is not caught and reaches the caller.
                newSharedStorable.SharedDataStoreIndexedFolderSettings.Store();
                // Take up what was stored and its version, so the next Store does not conflict.
                Retrieve();
            }
        }

        /// <summary>
        /// read settings
        /// </summary>
        public void Retrieve()
        {
            SharedDataStoreIndexedFolderSettings.Retrieve();
        }

        public event SharedDataChangedEventHandler DataChanged
        {
            add
            {
                SharedDataStoreIndexedFolderSettings.DataChanged += value;
            }
            remove
            {
                SharedDataStoreIndexedFolderSettings.DataChanged -= value;
            }
        }

        public int DataVersion
        {
            get
            {
                return SharedDataStoreIndexedFolderSettings.DataVersion;
            }
        }

        public int FreshDataVersion
        {
            get
            {
                return SharedDataStoreIndexedFolderSettings.FreshDataVersion;
            }
        }

        #endregion // ISharedDataObject

        #region ISharedIndexedFolderSettings

        /// <summary>
        /// add a folder to the InFolder list
        /// </summary>
        public void AddFolder(IMediaObjectId folderId)
        {
            // Reads what others stored first, so the change is made to it and not undone by
            // the merge in Store. Nothing is stored when no folder was actually added.
            Retrieve();
            if (IndexedFolderSettings.Folders.Add(folderId))
            {
                Store();
            }
        }

        /// <summary>
        /// add several folders from the InFolder list
        /// the fodlers back to front in the provided order
        /// </summary>
        public void AddFolders(IEnumerable<IMediaObjectId> folderIds)
        {
            Retrieve();
            if (IndexedFolderSettings.Folders.Add(folderIds))
            {
                Store();
            }
        }

        /// <summary>
        /// remove a single folder from the InFolder list
        /// DOES not trigger reIndexing but only affects the UI
        /// </summary>
        public void RemoveFolder(IMediaObjectId folderId)
        {
            Retrieve();
            IndexedFolderSettings.Folders.Remove(folderId);
            // Stores even if the folder was not in the list.
            Store();
        }

        /// <summary>
        /// clear the InFolder list
        /// does not trigger reIndexing and only affects the UI
        /// </summary>
        public void Clear()
        {
            Retrieve();
            IndexedFolderSettings.Folders.Clear();
            Store();
        }

        /// <summary>
        /// method to sync change of no longer used file renamed or removed
        /// as no longer used it might be async-ed
        /// </summary>
        /// <param name="oldId">id no longer used</param>
        /// <param name="newId">id to be used instead or empty if removed</param>
        public void MediaObjectIdsChanged(IMediaObjectId oldId, IMediaObjectId newId)
        {
            Retrieve();
            IndexedFolderSettings.Folders.Change(oldId, newId);
            Store();
        }

        public IList<IMediaObjectId> FolderIds
        {
            get
            {
                return IndexedFolderSettings.FolderList;
            }
        }

        /// <summary>
        /// since IList only exists for .NET4
        /// this serves as a "workaround" until we have .NET4 for all ZENRILOR clients
        /// </summary>
        public System.Collections.IEnumerable ComFolderIds
        {
            get
            {
                return FolderIds;
            }
        }

        /// <summary>
        /// returns or sets the small file indexing option flag
        /// </summary>
        public bool IndexSmallFiles
        {
            get
            {
                return IndexedFolderSettings.IndexSmallFiles;
            }
            set
            {
                Retrieve();
                IndexedFolderSettings.IndexSmallFiles = value;
                Store();
            }
        }

        /// <summary>
        /// enables or disables the indexing of the user's Windows 7 library(ies)
        /// </summary>
        public bool IncludeWindowsLibrary
        {
            get
            {
                return IndexedFolderSettings.IncludeWindowsLibrary;
            }
            set
            {
                Retrieve();
                IndexedFolderSettings.IncludeWindowsLibrary = value;
                Store();
            }
        }

        #endregion // ISharedIndexedFolderSettings

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (sharedDataStoreIndexedFolderSettings != null)
                {
                    sharedDataStoreIndexedFolderSettings.Dispose();
                }
            }
        }

        /// <summary>
        /// The first access reads from disk; if nothing was stored the version stays fresh and the
        /// subclass Initialize supplies defaults.
        /// </summary>
        private SharedDataStoreObject<IndexedFolderSettings> SharedDataStoreIndexedFolderSettings
        {
            get
            {
                if (sharedDataStoreIndexedFolderSettings == null)
                {
                    sharedDataStoreIndexedFolderSettings = new SharedDataStoreObject<IndexedFolderSettings>(folderSettings);
                    sharedDataStoreIndexedFolderSettings.Retrieve();
                    // DataVersion calls this property again, but the field is already set, so
                    // there is no recursion.
                    if (DataVersion == FreshDataVersion)
                    {
                        IndexedFolderSettings.Initialize();
                    }
                }
                return sharedDataStoreIndexedFolderSettings;
            }
        }

        private IndexedFolderSettings IndexedFolderSettings
        {
            get
            {
                return SharedDataStoreIndexedFolderSettings.Storable;
            }
        }
    }
}
