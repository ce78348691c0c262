/*
 * Receives calls on the IAutoUpdateEvents COM interface and forwards each one to the delegate in
 * its matching public field, doing nothing when that field is null.
 * IAutoUpdateEvents_EventProvider creates one helper per subscribed handler, sets a single
 * delegate field plus the cookie, and advises it on the connection point. Each helper therefore
 * reacts to one event and ignores the rest.
 */
using System.Runtime.InteropServices;
using AlleNex;

namespace AlleNex.Interop
{
    [TypeLibType(TypeLibTypeFlags.FHidden)]
    [ClassInterface(ClassInterfaceType.None)]
    public sealed class IAutoUpdateEvents_SinkHelper : IAutoUpdateEvents
    {
        public IAutoUpdateEvents_OnStateChangedEventHandler m_OnStateChangedDelegate;
        public IAutoUpdateEvents_OnProgressInitEventHandler m_OnProgressInitDelegate;
        public IAutoUpdateEvents_OnProgressFinishEventHandler m_OnProgressFinishDelegate;
        public IAutoUpdateEvents_OnProgressEventHandler m_OnProgressDelegate;
        public IAutoUpdateEvents_OnErrorEventHandler m_OnErrorDelegate;
        /// <summary>
        /// Holds the cookie returned by Advise; the provider reads it back when it calls Unadvise.
        /// </summary>
        public int m_dwCookie;

        public void OnStateChanged(uint uiEventState,
            uint uiResultCode)
        {
            if (m_OnStateChangedDelegate != null)
                m_OnStateChangedDelegate(uiEventState, uiResultCode);
        }

        public void OnProgressInit(uint uiCurrentItemId,
            uint uiCurrentFileBytesRead,
            uint uiCurrentFileBytesTotal,
            uint uiCurrentItemBytesRead)
        {
            if (m_OnProgressInitDelegate != null)
                m_OnProgressInitDelegate(uiCurrentItemId, uiCurrentFileBytesRead, uiCurrentFileBytesTotal, uiCurrentItemBytesRead);
        }

        public void OnProgressFinish()
        {
            if (m_OnProgressFinishDelegate != null)
                m_OnProgressFinishDelegate();
        }

        public void OnProgress(uint uiCurrentItemBytesRead)
        {
            if (m_OnProgressDelegate != null)
                m_OnProgressDelegate(uiCurrentItemBytesRead);
        }

        public void OnError(uint uiResultCode)
        {
            if (m_OnErrorDelegate != null)
                m_OnErrorDelegate(uiResultCode);
        }

        /// <summary>
        /// The constructor is internal, so only this assembly creates helpers, and the provider
        /// fills the fields after construction.
        /// </summary>
        internal IAutoUpdateEvents_SinkHelper()
        {
            m_dwCookie = 0;
            m_OnStateChangedDelegate = null;
            m_OnProgressInitDelegate = null;
            m_OnProgressFinishDelegate = null;
            m_OnProgressDelegate = null;
            m_OnErrorDelegate = null;
        }
    }
}
