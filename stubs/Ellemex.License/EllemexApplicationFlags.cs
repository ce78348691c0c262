// Stand-in for the suite's licence library (Ellemex.License), which the first commit lacks.
// The stand-in answers "not licensed" (trial not started, no valid serial), makes no key,
// and only a test's own call may set another state.
// EllemexApplicationFlags: start flags an application passes to OnAppStart.

using System;

namespace Ellemex.License
{
    [Flags]
    public enum EllemexApplicationFlags
    {
        APP_FLAGS_NONE = 0,
    }
}
