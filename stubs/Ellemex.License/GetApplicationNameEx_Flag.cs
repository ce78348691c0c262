// Stand-in for the suite's licence library (Ellemex.License), which the first commit lacks.
// The stand-in answers "not licensed" (trial not started, no valid serial), makes no key,
// and only a test's own call may set another state.
// GetApplicationNameEx_Flag: the form of the application name IApplicationLicense.GetApplicationNameEx
// gives.

using System;

namespace Ellemex.License
{
    [Flags]
    public enum GetApplicationNameEx_Flag
    {
        NAMEEX_NONE = 0,
    }
}
