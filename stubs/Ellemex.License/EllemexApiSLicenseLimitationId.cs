// Stand-in for the suite's licence library (Ellemex.License), which the first commit lacks.
// The stand-in answers "not licensed" (trial not started, no valid serial), makes no key,
// and only a test's own call may set another state.
// EllemexApiS.LicenseLimitationId: the limitation ids of the licence library's native interface, whose
// values are the same limitations as Ellemex.License.LicenseLimitationId's.

namespace EllemexApiS
{
    public enum LicenseLimitationId
    {
        LICENSELIMITATIONID_RECODE_MULTIPLE_MEDIA = Ellemex.License.LicenseLimitationId.MultipleJobs,
    }
}
