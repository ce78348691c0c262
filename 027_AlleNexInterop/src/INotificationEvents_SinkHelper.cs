/*
 * Receives OnNotification and OnTerminate calls from COM and passes each one to its stored
 * delegate, doing nothing if that delegate is null. The provider sets one of the two delegates per
 * helper, plus the Advise cookie in m_dwCookie that it later uses for Unadvise.
 */
using System.Runtime.InteropServices;

namespace AlleNex.Interop
{
    [TypeLibType(TypeLibTypeFlags.FHidden)]
    [ClassInterface(ClassInterfaceType.None)]
    public sealed class INotificationEvents_SinkHelper : INotificationEvents
    {
        public INotificationEvents_OnNotificationEventHandler m_OnNotificationDelegate;
        public INotificationEvents_OnTerminateEventHandler m_OnTerminateDelegate;
        public int m_dwCookie;

        public void OnNotification(uint State,
            uint Status)
        {
            if (m_OnNotificationDelegate != null)
                m_OnNotificationDelegate(State, Status);
        }

        public void OnTerminate()
        {
            if (m_OnTerminateDelegate != null)
                m_OnTerminateDelegate();
        }

        internal INotificationEvents_SinkHelper()
        {
            m_dwCookie = 0;
            m_OnNotificationDelegate = null;
            m_OnTerminateDelegate = null;
        }
    }
}
