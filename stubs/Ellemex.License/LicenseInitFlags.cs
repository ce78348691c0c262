// Stand-in for the suite's licence library (Ellemex.License), which the first commit lacks.
// The stand-in answers "not licensed" (trial not started, no valid serial), makes no key,
// and only a test's own call may set another state.
// LicenseInitFlags: licence set-up flags an application passes to OnAppStart.

using System;

namespace Ellemex.License
{
    [Flags]
    public enum LicenseInitFlags
    {
        LICINIT_NONE = 0,
    }
}
