// Stand-in for the suite's licence library (Ellemex.License), which the first commit lacks.
// The stand-in answers "not licensed" (trial not started, no valid serial), makes no key,
// and only a test's own call may set another state.
// EllemexApplicationVariant: a variant (edition) of an application that the licence may cover.

namespace Ellemex.License
{
    public enum EllemexApplicationVariant
    {
    }
}
