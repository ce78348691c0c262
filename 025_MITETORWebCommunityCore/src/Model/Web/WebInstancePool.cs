/*
 * Hands out one plugin object per managed thread. Every interface property returns the same
 * instance for the calling thread and creates it on first use, so state set through one property
 * is visible through the others on that thread. Clear drops all instances, so each thread gets a
 * new one on its next access.
 */
namespace MITETOR.WebCommunity.Core.Model.Web
{
    using System.Collections.Generic;
    using System.Threading;

    using MITETORWebDSPluginLib;

    using MITETOR.WebCommunity.Core.Interfaces;

    public class WebInstancePool : IWebInstancePool
    {
        /// <summary>
        /// Static, so all pool instances share one lock even though each pool has its own
        /// dictionary.
        /// </summary>
        private static object obj = new object();
        /// <summary>
        /// Keyed by ManagedThreadId, and entries stay until Clear is called.
        /// </summary>
        private IDictionary<int, MITETORWebClass> MitetorWebInstancePool { get; set; }  

        public WebInstancePool()
        {
            this.MitetorWebInstancePool = new Dictionary<int, MITETORWebClass>();
        }

        public INOSWebUpload MITETORWebUpload
        {
            get { return CreateThreadBasedUniqueWebClass(); }
        }

        public INOSWebUpdate MITETORWebUpdate
        {
            get { return CreateThreadBasedUniqueWebClass(); }
        }
        public INOSWebAuthorization MITETORWebAuthorization
        {
            get { return CreateThreadBasedUniqueWebClass(); }
        }
        public INOSWebAuthorization2 MITETORWebAuthorization2
        {
            get { return CreateThreadBasedUniqueWebClass(); }
        }
        public INOSWebLogin MITETORWebLogin
        {
            get { return CreateThreadBasedUniqueWebClass(); }
        }
        public INOSWeb MITETORWeb
        {
            get { return CreateThreadBasedUniqueWebClass(); }
        }
        public INOSWebInfo MITETORWebInfo
        {
            get { return CreateThreadBasedUniqueWebClass(); }
        }
        public INOSWebErrorInfo MITETORWebErrorInfo
        {
            get{ return CreateThreadBasedUniqueWebClass();}
        }
        public void Clear()
        {
            lock(obj)
            {
                MitetorWebInstancePool.Clear();
            }
        }

        /// <summary>
        /// The check and the insert both run under the lock, so callers on different threads cannot
        /// race on the dictionary. The one object is returned as whichever interface the calling
        /// property exposes.
        /// </summary>
        private MITETORWebClass CreateThreadBasedUniqueWebClass()
        {
            lock (obj)
            {
                if (!MitetorWebInstancePool.ContainsKey(Thread.CurrentThread.ManagedThreadId))
                {
                    MitetorWebInstancePool[Thread.CurrentThread.ManagedThreadId] = new MITETORWebClass();
                }

                return MitetorWebInstancePool[Thread.CurrentThread.ManagedThreadId];
            }
        }
    }
}
