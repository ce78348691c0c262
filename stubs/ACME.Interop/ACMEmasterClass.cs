// Stand-in for the native ACME content manager's COM interop (ACME.Interop), which lists the installed
// content (menu and movie-wizard templates) by generation, type, variant and licence status and reads
// its metadata. The native component is not installed here: ACMEmasterClass cannot be created and
// fails with the COM error of an unregistered class (REGDB_E_CLASSNOTREG), which the callers already
// handle; so no content, licensed or not, is listed.
// ACMEmasterClass: the content manager's coclass.
using System.Runtime.InteropServices;

namespace ACME.Interop
{
    public class ACMEmasterClass : IACMEmaster
    {
        public ACMEmasterClass()
        {
            throw NotRegistered();
        }

        public void SetGenerationAndVersion(ushort generation, ushort product)
        {
            throw NotRegistered();
        }

        public void SetLanguageCode(string languageCode)
        {
            throw NotRegistered();
        }

        public IACMEenumerateContent GetEnumerateContentInterface()
        {
            throw NotRegistered();
        }

        public IACMEmetaData GetRootMetaDataInterface(ref _ACMEGUIDplusVariant guidPlus)
        {
            throw NotRegistered();
        }

        public IACMEcontentStatus GetContentStatusInterface()
        {
            throw NotRegistered();
        }

        private static COMException NotRegistered()
        {
            return new COMException("The native ACME content manager is not available.", unchecked((int)0x80040154));
        }
    }
}
