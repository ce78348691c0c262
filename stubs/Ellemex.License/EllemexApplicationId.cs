// Stand-in for the suite's licence library (Ellemex.License), which the first commit lacks.
// The stand-in answers "not licensed" (trial not started, no valid serial), makes no key,
// and only a test's own call may set another state.
// EllemexApplicationId: the application ids the parts name; no member has a stated number, so
// AID_UNKNOWN comes first and 0 is unknown.

namespace Ellemex.License
{
    public enum EllemexApplicationId
    {
        AID_UNKNOWN,
        MiniHub,
        ELLEMEX_APP_RECODE_DVD,
    }
}
