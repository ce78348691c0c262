// Stand-in for the native ACME content manager's COM interop (ACME.Interop), which lists the installed
// content (menu and movie-wizard templates) by generation, type, variant and licence status and reads
// its metadata. The native component is not installed here: ACMEmasterClass cannot be created and
// fails with the COM error of an unregistered class (REGDB_E_CLASSNOTREG), which the callers already
// handle; so no content, licensed or not, is listed.
// IACMEmetaData: the metadata of one content item; an item is a value or a child IACMEmetaData.
namespace ACME.Interop
{
    public interface IACMEmetaData
    {
        object GetItemByIdentifierUnicode(string identifier);
    }
}
