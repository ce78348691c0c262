/*
 * Forwards each OnNotification2 COM call, with its three values, to the stored delegate and skips
 * it when none is set. m_dwCookie keeps the Advise cookie for a later Unadvise.
 */
using System;
using System.Runtime.InteropServices;

namespace AlleNex.Interop
{
    [TypeLibType(TypeLibTypeFlags.FHidden)]
    [ClassInterface(ClassInterfaceType.None)]
    public sealed class INotificationEvents2_SinkHelper : INotificationEvents2
    {
        public INotificationEvents2_OnNotification2EventHandler m_OnNotification2Delegate;
        /// <summary>
        /// The provider sets this after Advise.
        /// </summary>
        public int m_dwCookie;

        public void OnNotification2(uint State,
            uint Flags,
            uint AuthenticodeResult)
        {
            if (m_OnNotification2Delegate != null)
                m_OnNotification2Delegate(State, Flags, AuthenticodeResult);
        }

        internal INotificationEvents2_SinkHelper()
        {
            m_dwCookie = 0;
            m_OnNotification2Delegate = null;
        }
    }
}
