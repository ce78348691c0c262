// Stand-in for the suite's licence library (Ellemex.License), which the first commit lacks.
// The stand-in answers "not licensed" (trial not started, no valid serial), makes no key,
// and only a test's own call may set another state.
// FatalErrorException: thrown when the communication with the licence service fails.

using System;

namespace Ellemex.License
{
    [Serializable]
    public class FatalErrorException : Exception
    {
    }
}
