// Stand-in for the native ACME content manager's COM interop (ACME.Interop), which lists the installed
// content (menu and movie-wizard templates) by generation, type, variant and licence status and reads
// its metadata. The native component is not installed here: ACMEmasterClass cannot be created and
// fails with the COM error of an unregistered class (REGDB_E_CLASSNOTREG), which the callers already
// handle; so no content, licensed or not, is listed.
// VariantFilter: the per-variant include and exclude filter values.
namespace ACME.Interop
{
    public enum VariantFilter
    {
        ACME_VAR_INCLUDE_NONE,
        ACME_VAR_INCLUDE_YES,
        ACME_VAR_INCLUDE_NO,
        ACME_VAR_EXCLUDE_NONE
    }
}
