// Stand-in for the suite's licence library (Ellemex.License), which the first commit lacks.
// The stand-in answers "not licensed" (trial not started, no valid serial), makes no key,
// and only a test's own call may set another state.
// EnumSubBrandId: the distribution a licence was sold through; SubBrandIdEnd ends the list and is
// what a missing licence reports.

namespace Ellemex.License
{
    public enum EnumSubBrandId
    {
        SubBrandIdRetail,
        SubBrandIdOem,
        SubBrandIdNsl,
        SubBrandIdBusiness,
        SubBrandIdEnd,
    }
}
