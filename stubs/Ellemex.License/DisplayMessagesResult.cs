// Stand-in for the suite's licence library (Ellemex.License), which the first commit lacks.
// The stand-in answers "not licensed" (trial not started, no valid serial), makes no key,
// and only a test's own call may set another state.
// DisplayMessagesResult: what the user chose in the advertising messages (DMR_None: nothing shown).

namespace Ellemex.License
{
    public enum DisplayMessagesResult
    {
        DMR_None,
        DMR_EnterLicense,
    }
}
