// Stand-in for the suite's licence library (Ellemex.License), which the first commit lacks.
// The stand-in answers "not licensed" (trial not started, no valid serial), makes no key,
// and only a test's own call may set another state.
// EllemexCompanyStringID: the company strings (copyright, address, trademark text) the licence
// library keeps.

namespace Ellemex.License
{
    public enum EllemexCompanyStringID
    {
        NSI_COPYRIGHT,
        NSI_ADDRESS,
        NSI_TRADEMARK_DISCLAIMER,
    }
}
