// Stand-in for the suite's licence library (Ellemex.License), which the first commit lacks.
// The stand-in answers "not licensed" (trial not started, no valid serial), makes no key,
// and only a test's own call may set another state.
// EnumLicenseLimitationState: the state of a limitation in the licence (None: not in the
// licence; Undefined: not known; InvalidLicense: no valid licence).

namespace Ellemex.License
{
    public enum EnumLicenseLimitationState
    {
        None,
        Undefined,
        InvalidLicense,
        // LLS_NO: the limitation is not granted; the same state as None.
        LLS_NO = None,
    }
}
