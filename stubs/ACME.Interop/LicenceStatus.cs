// Stand-in for the native ACME content manager's COM interop (ACME.Interop), which lists the installed
// content (menu and movie-wizard templates) by generation, type, variant and licence status and reads
// its metadata. The native component is not installed here: ACMEmasterClass cannot be created and
// fails with the COM error of an unregistered class (REGDB_E_CLASSNOTREG), which the callers already
// handle; so no content, licensed or not, is listed.
// LicenceStatus: the licence status a content item must have to be listed.
namespace ACME.Interop
{
    public enum LicenceStatus
    {
        ACME_LIC_SIGNED_AND_GRANTED
    }
}
