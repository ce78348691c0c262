// Stand-in for the suite's licence library (Ellemex.License), which the first commit lacks.
// The stand-in answers "not licensed" (trial not started, no valid serial), makes no key,
// and only a test's own call may set another state.
// AdvertisingEvent: an event the advertising session recorded (a limitation that was hit).

namespace Ellemex.License
{
    public struct AdvertisingEvent
    {
        public AdvertisingType adverType;
    }
}
