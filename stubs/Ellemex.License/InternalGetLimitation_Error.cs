// Stand-in for the suite's licence library (Ellemex.License), which the first commit lacks.
// The stand-in answers "not licensed" (trial not started, no valid serial), makes no key,
// and only a test's own call may set another state.
// InternalGetLimitation_Error: the answer of IAbstractSerialNumber.InternalGetLimitation. Success
// is not the default (0), so an unset answer never counts as success.

namespace Ellemex.License
{
    public enum InternalGetLimitation_Error
    {
        NotFound,
        Success,
    }
}
