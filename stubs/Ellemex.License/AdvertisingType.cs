// Stand-in for the suite's licence library (Ellemex.License), which the first commit lacks.
// The stand-in answers "not licensed" (trial not started, no valid serial), makes no key,
// and only a test's own call may set another state.
// AdvertisingType: the kind of an advertising event.

namespace Ellemex.License
{
    public enum AdvertisingType
    {
        None,
        PTT_Patent,
    }
}
