// Stand-in for the suite's licence library (Ellemex.License), which the first commit lacks.
// The stand-in answers "not licensed" (trial not started, no valid serial), makes no key,
// and only a test's own call may set another state.
// CAdvertisingSessionAdapter: an advertising session of the licence library for one window. The
// licence library's advertising server is not there: the session has no messages to show and
// reports no events (its event list is empty, DisplayMessagesEx answers DMR_None).

using System;
using System.Collections.Generic;

namespace Ellemex.License
{
    public class CAdvertisingSessionAdapter : IAdvertisingSession
    {
        public CAdvertisingSessionAdapter(IntPtr ownerWindow, string applicationName, EllemexAdverSessionMode mode)
        {
        }

        public void ResetSession()
        {
        }

        public void DisplayMessages()
        {
        }

        public void DisplayMessagesEx(ref DisplayMessagesResult result)
        {
            result = DisplayMessagesResult.DMR_None;
        }

        public IEnumerable<AdvertisingEvent> GetEventList()
        {
            return new AdvertisingEvent[0];
        }

        public void Dispose()
        {
        }
    }
}
