/*
 * Keeps a most-recently-used list of file ids shared between processes. RecentFiles is the stored
 * form: a MediaObjectIdList that moves reused ids to the front, keeps 100 by default and is saved
 * under the RecentFilesList id. SharedRecentFiles wraps it in a SharedDataStoreObject and makes
 * each change as Retrieve, edit, Store, so the change applies to the latest shared copy. When
 * Store throws SharedDataStoreException, it merges the local list into a fresh read and stores
 * that instead.
 */
using System;
using System.Collections.Generic;
using Ellemex.Framework.SmmContracts;
using System.Runtime.InteropServices;
namespace Ellemex.Framework.SmmBasics
{
    /// <summary>
    /// property container for ipc sharing
    /// </summary>
    public class RecentFiles : IPropertyContainerStorable
    {
        private MediaObjectIdList recentFileIds = new MediaObjectIdList("RecentFiles", true);

        public RecentFiles()
        {
            // Reused ids move to the front, and the list is capped at 100, with the oldest entries
            // trimmed from the tail.
            recentFileIds.UseMaxCount = true;
            recentFileIds.MaxFilesCount = 100;
        }

        public int MaxFilesCount
        {
            get
            {
                return recentFileIds.MaxFilesCount;
            }
            set
            {
                recentFileIds.MaxFilesCount = value;
            }
        }

        public IList<IMediaObjectId> FileIds
        {
            get
            {
                return recentFileIds.MediaObjectIds;
            }
        }

        #region IPropertyContainerStorable Members

        public SharedObjectId Id
        {
            get
            {
                return SharedObjectId.RecentFilesList;
            }
        }

        public SimpleIpcMessage ChangeMessageId
        {
            get
            {
                return SimpleIpcMessage.SharedDataStoreRecentFilesChanged;
            }
        }

        #endregion

        #region MediaObjectIdList handling
        public void OnFileUsed(IMediaObjectId fileId)
        {
            recentFileIds.Add(fileId);
        }

        public void OnFilesUsed(IEnumerable<IMediaObjectId> fileIds)
        {
            recentFileIds.Add(fileIds);
        }

        public void OnFileRemoved(IMediaObjectId fileId)
        {
            recentFileIds.Remove(fileId);
        }

        public void OnFileChanged(IMediaObjectId oldFileId, IMediaObjectId newFileId)
        {
            recentFileIds.Change(oldFileId, newFileId);
        }
        #endregion // MediaObjectIdList handling

        /// <summary>
        /// Adds the other list's ids in their order, each to the front, so they end up ahead of
        /// this list's entries in reverse order: merging [c,d] into [a,b] gives [d,c,a,b]. Only the
        /// ids are merged, not the cap.
        /// </summary>
        public void Merge(RecentFiles other)
        {
            if (other == null)
            {
                throw new ArgumentNullException("other");
            }
            OnFilesUsed(other.FileIds);
        }

        #region serialization
        public void ToPropertyContainer(IPropertyContainer container)
        {
            // Only the list is saved; Id and ChangeMessageId are fixed by the type.
            recentFileIds.AddToPropertyContainer(container);
        }

        public void FromPropertyContainer(IPropertyContainer container)
        {
            recentFileIds.ReadFromPropertyContainer(container);
        }

        #endregion // serialization
    }
    
    [ComVisible(true)]
    [Guid("AC8A3F9D-9D95-4126-9E89-96543B7E6737")]
    public class SharedRecentFiles : ISharedRecentFiles
    {
        public SharedRecentFiles()
        {
            // The parameterless constructor, available to COM, starts from an empty list with the
            // default cap.
            SharedDataStoreRecentFiles = new SharedDataStoreObject<RecentFiles>(new RecentFiles());
        }

        #region ctor
        internal SharedRecentFiles(RecentFiles recentFiles)
        {
            SharedDataStoreRecentFiles = new SharedDataStoreObject<RecentFiles>(recentFiles);
        }
        #endregion // ctor

        #region ISharedDataStoreObject Members
        public void Retrieve()
        {
            SharedDataStoreRecentFiles.Retrieve();
        }

        public void Store()
        {
            try
            {
                SharedDataStoreRecentFiles.Store();
            }
            catch (SharedDataStoreException)
            {
                // A fresh object reads the current file and its version, the local ids are merged
                // on top, and that copy is stored with the file's version. If this second Store
                // fails too, the exception propagates.
                RecentFiles recentFiles = new RecentFiles();
                SharedRecentFiles sharedRecentFiles = new SharedRecentFiles(recentFiles);
                sharedRecentFiles.Retrieve();
                recentFiles.Merge(RecentFiles);
                sharedRecentFiles.SharedDataStoreRecentFiles.Store();
                // Take up what was stored and its version, so the next Store does not conflict.
                Retrieve();
            }
        }

        /// <summary>
        /// dataVersion
        /// </summary>
        public Int32 DataVersion
        {
            get
            {
                return SharedDataStoreRecentFiles.DataVersion;
            }
        }

        public Int32 FreshDataVersion
        {
            get
            {
                // Matches the starting version of SharedDataStoreObject, so DataVersion equals it
                // until something has been read or stored.
                return -1;
            }
        }

        /// <summary>
        /// event triggered when data changed, not triggered by local changes
        /// </summary>
        public event SharedDataChangedEventHandler DataChanged
        {
            add
            {
                SharedDataStoreRecentFiles.DataChanged += value;
            }
            remove
            {
                SharedDataStoreRecentFiles.DataChanged -= value;
            }
        }
        #endregion // ISharedDataStoreObject Members

        #region ISharedRecentFiles Members
        public void OnFileUsed(IMediaObjectId fileId)
        {
            // Reads what others stored first, so the change is made to it and not undone by the
            // merge in Store.
            Retrieve();
            RecentFiles.OnFileUsed(fileId);
            Store();
        }

        public void OnFilesUsed(IEnumerable<IMediaObjectId> fileIds)
        {
            Retrieve();
            RecentFiles.OnFilesUsed(fileIds);
            Store();
        }

        public void OnFileRemoved(IMediaObjectId fileId)
        {
            Retrieve();
            RecentFiles.OnFileRemoved(fileId);
            Store();
        }

        public void OnFileChanged(IMediaObjectId oldFileId, IMediaObjectId newFileId)
        {
            Retrieve();
            RecentFiles.OnFileChanged(oldFileId, newFileId);
            Store();
        }

        public IList<IMediaObjectId> FileIds
        {
            get
            {
                // Returns the live list of the local copy; edits made through it are not saved
                // until Store.
                return RecentFiles.FileIds;
            }
        }

        /// <summary>
        /// The same live list as FileIds, typed as IEnumerable for COM callers.
        /// </summary>
        public System.Collections.IEnumerable ComFileIds
        {
            get
            {
                return RecentFiles.FileIds;
            }
        }

        public int MaxFilesCount
        {
            get
            {
                // Reads the local copy without Retrieve, so it shows the cap as of the last read
                // or write.
                return RecentFiles.MaxFilesCount;
            }
            set
            {
                // Lowering the cap trims the oldest entries before the Store.
                Retrieve();
                RecentFiles.MaxFilesCount = value;
                Store();
            }
        }
        #endregion // ISharedRecentFiles Members
        
        private RecentFiles RecentFiles
        {
            get
            {
                return SharedDataStoreRecentFiles.Storable;
            }
        }

        private SharedDataStoreObject<RecentFiles> SharedDataStoreRecentFiles
        {
            get;
            set;
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (SharedDataStoreRecentFiles != null)
                {
                    // Disposing the wrapper unsubscribes from and closes the message channel and
                    // disposes the data store.
                    SharedDataStoreRecentFiles.Dispose();
                }
            }
        }
    }
}
