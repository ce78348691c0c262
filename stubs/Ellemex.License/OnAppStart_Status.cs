// Stand-in for the suite's licence library (Ellemex.License), which the first commit lacks.
// The stand-in answers "not licensed" (trial not started, no valid serial), makes no key,
// and only a test's own call may set another state.
// OnAppStart_Status: the licence's answer to an application start. No member has a stated number;
// the refusal comes first, so that 0 never means "start allowed".

namespace Ellemex.License
{
    public enum OnAppStart_Status
    {
        APPSTART_NO_LICENSE,
        APPSTART_LANGUAGE_NOT_ALLOWED,
        APPSTART_NORMAL,
    }
}
