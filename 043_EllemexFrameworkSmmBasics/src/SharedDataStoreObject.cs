/*
 * Ties one storable object to its shared file and to an interprocess message channel. Store writes
 * the object with the data version from the last Retrieve or Store, takes up the incremented
 * version and broadcasts the object's change message. Retrieve loads the file into the object when
 * one exists. Messages with that change message from other senders raise DataChanged, so listeners
 * learn when another process stored the object. The version starts at -1, so storing over a stored
 * file before any successful Retrieve fails the version check.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Threading;
using Ellemex.Framework.SmmBasics.Extensions;
using Ellemex.Framework.SmmContracts;

namespace Ellemex.Framework.SmmBasics
{
    [ComVisible(false)]
    class SharedDataStoreObject<T> : IDisposable where T : IPropertyContainerStorable
    {
        private Guid ipcChannel = SimpleIpc.SharedDataStoreChannelId;
        private event SharedDataChangedEventHandler eventDataChanged;
        private ISharedDataStore sharedDataStore;
        private ISimpleIpc ipc;
        /// <summary>
        /// Version of the last successful read or write, handed back to the store so its check can
        /// detect writes made by others.
        /// </summary>
        private int dataVersion;

        public SharedDataStoreObject(T storable)
        {
            sharedDataStore = new SharedDataStore();
            Storable = storable;
            ipc = new SimpleIpc(ipcChannel, -111);
            ipc.MessageReceived += new IpcMessageReceivedEventHandler(ipc_MessageReceived);

            dataVersion = FreshDataVersion;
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
                if (ipc != null)
                {
                    ipc.MessageReceived -= new IpcMessageReceivedEventHandler(ipc_MessageReceived);
                    ipc.Dispose();
                }
                if (sharedDataStore != null)
                {
                    sharedDataStore.Dispose();
                }
            }
        }

        /// <summary>
        /// Add and remove swap the delegate without a lock. Each loop builds the new delegate from
        /// a snapshot and retries if CompareExchange finds that another thread changed the field
        /// meanwhile.
        /// </summary>
        public event SharedDataChangedEventHandler DataChanged
        {
            add
            {
                SharedDataChangedEventHandler temp = eventDataChanged;
                SharedDataChangedEventHandler comparand;
                do
                {
                    comparand = temp;
                    SharedDataChangedEventHandler d = (SharedDataChangedEventHandler)Delegate.Combine(comparand, value);
                    temp = Interlocked.CompareExchange(ref eventDataChanged, d, comparand);
                }
                while (temp != comparand);
            }
            remove
            {
                SharedDataChangedEventHandler temp = eventDataChanged;
                SharedDataChangedEventHandler comparand;
                do
                {
                    comparand = temp;
                    SharedDataChangedEventHandler d = (SharedDataChangedEventHandler)Delegate.Remove(comparand, value);
                    temp = Interlocked.CompareExchange(ref eventDataChanged, d, comparand);
                }
                while (temp != comparand);
            }
        }
        
        public T Storable { get; protected set; }

        public virtual void Store()
        {
            PropertyContainer container = new PropertyContainer();
            T storableData = Storable;
            storableData.ToPropertyContainer(container);

            // Stamping the held version makes Store compare it with the file's. On success Store
            // writes the incremented version into the container, which the next lines read back.
            // If Store throws, dataVersion stays unchanged and nothing is broadcast.
            sharedDataStore.SetDataVersion(container, dataVersion);
            sharedDataStore.Store(Storable.Id, container);
            sharedDataStore.TryGetDataVersion(container, out dataVersion);
            ipc.Broadcast(Storable.ChangeMessageId);
        }

        public virtual void Retrieve()
        {
            IPropertyContainer container = sharedDataStore.Retrieve(Storable.Id);

            if (container != null)
            {
                Storable.FromPropertyContainer(container);
                // Keeps the file's version so the next Store passes the check; with no file, both
                // the object and the version are left unchanged.
                sharedDataStore.TryGetDataVersion(container, out dataVersion);
            }
        }

        public int DataVersion
        {
            get
            {
                return dataVersion;
            }
        }

        public int FreshDataVersion
        {
            get
            {
                return -1;
            }
        }

        void ipc_MessageReceived(object sender, ISimpleIpcEventArgs eventArguments)
        {
            if (eventArguments != null)
            {
                if (eventArguments.Message == Storable.ChangeMessageId)
                {
                    // Skips this instance's own broadcasts, so DataChanged reports only changes
                    // stored elsewhere.
                    if (eventArguments.SenderId != ipc.SenderId)
                    {
                        if (eventDataChanged != null)
                        {
                            eventDataChanged(this, new EventArgs());
                        }
                    }
                }
            }
        }   
    }
}
