// Stand-in for the native ACME content manager's COM interop (ACME.Interop), which lists the installed
// content (menu and movie-wizard templates) by generation, type, variant and licence status and reads
// its metadata. The native component is not installed here: ACMEmasterClass cannot be created and
// fails with the COM error of an unregistered class (REGDB_E_CLASSNOTREG), which the callers already
// handle; so no content, licensed or not, is listed.
// IACMEmaster: the content manager, set to one content generation and language, handing out its
// enumerator, metadata and package-status interfaces.
namespace ACME.Interop
{
    public interface IACMEmaster
    {
        void SetGenerationAndVersion(ushort generation, ushort product);
        void SetLanguageCode(string languageCode);
        IACMEenumerateContent GetEnumerateContentInterface();
        IACMEmetaData GetRootMetaDataInterface(ref _ACMEGUIDplusVariant guidPlus);
        IACMEcontentStatus GetContentStatusInterface();
    }
}
