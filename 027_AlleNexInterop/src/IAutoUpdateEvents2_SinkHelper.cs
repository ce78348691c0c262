/*
 * Receives calls on the IAutoUpdateEvents2 COM interface and forwards each one to the delegate in
 * its matching public field, skipping the call when that field is null. The constructor is
 * internal and leaves every field empty. Code in the same assembly must therefore set the delegate
 * fields and m_dwCookie, as IAutoUpdateEvents_EventProvider does for IAutoUpdateEvents_SinkHelper.
 * Each event method checks only its own delegate, so a helper with one field set ignores the other
 * events.
 */
using System.Runtime.InteropServices;
using AlleNex;

namespace AlleNex.Interop
{
    /// <summary>
    /// FHidden marks the class hidden in the type library. ClassInterfaceType.None means COM
    /// clients see only the implemented event interface, not a generated class interface.
    /// </summary>
    [TypeLibType(TypeLibTypeFlags.FHidden)]
    [ClassInterface(ClassInterfaceType.None)]
    public sealed class IAutoUpdateEvents2_SinkHelper : IAutoUpdateEvents2
    {
        public IAutoUpdateEvents2_GetClientContextEventHandler m_GetClientContextDelegate;
        public IAutoUpdateEvents2_OnStateChanged2EventHandler m_OnStateChanged2Delegate;
        public IAutoUpdateEvents2_OnProgressInit2EventHandler m_OnProgressInit2Delegate;
        public IAutoUpdateEvents2_OnProgressFinish2EventHandler m_OnProgressFinish2Delegate;
        public IAutoUpdateEvents2_OnProgress2EventHandler m_OnProgress2Delegate;
        public IAutoUpdateEvents2_OnError2EventHandler m_OnError2Delegate;
        /// <summary>
        /// Holds the cookie returned by IConnectionPoint.Advise; it stays 0 until someone stores it
        /// after advising.
        /// </summary>
        public int m_dwCookie;

        /// <summary>
        /// COM passes dwMajor and dwMinor as out parameters and the delegate fills them. With no
        /// delegate, both go back to the caller as 0.
        /// </summary>
        public void GetClientContext(out int dwMajor,
            out int dwMinor)
        {
            // C# requires both out parameters to be assigned on every path, and this line covers
            // the case where no delegate is set.
            dwMajor = dwMinor = 0;
            if (m_GetClientContextDelegate != null)
                m_GetClientContextDelegate(out dwMajor, out dwMinor);
        }

        public void OnStateChanged2(uint uiEventState,
            uint uiResultCode)
        {
            if (m_OnStateChanged2Delegate != null)
                m_OnStateChanged2Delegate(uiEventState, uiResultCode);
        }

        public void OnProgressInit2(uint uiCurrentItemId,
            uint uiCurrentFileBytesRead,
            uint uiCurrentFileBytesTotal,
            uint uiCurrentItemBytesRead)
        {
            if (m_OnProgressInit2Delegate != null)
                m_OnProgressInit2Delegate(uiCurrentItemId, uiCurrentFileBytesRead, uiCurrentFileBytesTotal, uiCurrentItemBytesRead);
        }

        public void OnProgressFinish2()
        {
            if (m_OnProgressFinish2Delegate != null)
                m_OnProgressFinish2Delegate();
        }

        public void OnProgress2(uint uiCurrentItemBytesRead)
        {
            if (m_OnProgress2Delegate != null)
                m_OnProgress2Delegate(uiCurrentItemBytesRead);
        }

        public void OnError2(uint uiResultCode)
        {
            if (m_OnError2Delegate != null)
                m_OnError2Delegate(uiResultCode);
        }

        internal IAutoUpdateEvents2_SinkHelper()
        {
            m_dwCookie = 0;
            m_GetClientContextDelegate = null;
            m_OnStateChanged2Delegate = null;
            m_OnProgressInit2Delegate = null;
            m_OnProgressFinish2Delegate = null;
            m_OnProgress2Delegate = null;
            m_OnError2Delegate = null;
        }
    }
}
