// Stand-in for the native ACME content manager's COM interop (ACME.Interop), which lists the installed
// content (menu and movie-wizard templates) by generation, type, variant and licence status and reads
// its metadata. The native component is not installed here: ACMEmasterClass cannot be created and
// fails with the COM error of an unregistered class (REGDB_E_CLASSNOTREG), which the callers already
// handle; so no content, licensed or not, is listed.
// ACMEContentType: the kinds of content the callers list.
namespace ACME.Interop
{
    public enum ACMEContentType
    {
        ACME_CONTENT_MENU_TPL,
        ACME_CONTENT_MENU_NTDS,
        ACME_CONTENT_SMART3D_TPL,
        ACME_CONTENT_MOVIE_WIZARD_TPL
    }
}
