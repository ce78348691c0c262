// Stand-in for the suite's licence library (Ellemex.License), which the first commit lacks.
// The stand-in answers "not licensed" (trial not started, no valid serial), makes no key,
// and only a test's own call may set another state.
// AdvertisingSessionWrapper: runs a licence query under an advertising session. Monitor runs the
// query and gives its answer; there is no advertising server that could add messages to it.

using System;

namespace Ellemex.License
{
    public sealed class AdvertisingSessionWrapper : IDisposable
    {
        private AdvertisingSessionWrapper()
        {
        }

        public static AdvertisingSessionWrapper Create()
        {
            return new AdvertisingSessionWrapper();
        }

        public T Monitor<T>(Func<T> query)
        {
            return query();
        }

        public void Dispose()
        {
        }
    }
}
