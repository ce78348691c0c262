// Stand-in for the suite's licence library (Ellemex.License), which the first commit lacks.
// The stand-in answers "not licensed" (trial not started, no valid serial), makes no key,
// and only a test's own call may set another state.
// CCompanyDataAdapter: the company strings are part of the licence library's own data, which the
// stand-in does not have: every string is unavailable (null).

namespace Ellemex.License
{
    public class CCompanyDataAdapter : ICompanyData
    {
        public string GetCompanyRelatedString(EllemexCompanyStringID id)
        {
            return null;
        }
    }
}
