// Stand-in for the suite's licence library (Ellemex.License), which the first commit lacks.
// The stand-in answers "not licensed" (trial not started, no valid serial), makes no key,
// and only a test's own call may set another state.
// EllemexAdverSessionMode: how insistent an advertising session is.

namespace Ellemex.License
{
    public enum EllemexAdverSessionMode
    {
        ASM_Cineexpress,
        Moderate,
    }
}
