// Stand-in for the suite's licence library (Ellemex.License), which the first commit lacks.
// The stand-in answers "not licensed" (trial not started, no valid serial), makes no key,
// and only a test's own call may set another state.
// EnumBrandingId: the brands a licence can carry; BrandingIdBrandingIdEnd ends the list and is
// what a missing licence reports.

namespace Ellemex.License
{
    public enum EnumBrandingId
    {
        BrandingIdEllemex,
        BrandingIdLinux,
        BrandingIdMedia,
        BrandingIdVideoart,
        BrandingIdBrandingIdEnd,
    }
}
