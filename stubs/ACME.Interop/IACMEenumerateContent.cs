// Stand-in for the native ACME content manager's COM interop (ACME.Interop), which lists the installed
// content (menu and movie-wizard templates) by generation, type, variant and licence status and reads
// its metadata. The native component is not installed here: ACMEmasterClass cannot be created and
// fails with the COM error of an unregistered class (REGDB_E_CLASSNOTREG), which the callers already
// handle; so no content, licensed or not, is listed.
// IACMEenumerateContent: lists the content of one type that passes the variant and licence-status
// filters; Reset starts the list, Remaining counts what is left, NextOne gives the next item's id.
namespace ACME.Interop
{
    public interface IACMEenumerateContent
    {
        void SetVariantIncludeFilter(uint variantIndex, ushort filter);
        void SetVariantExcludeFilter(uint variantIndex, ushort filter);
        void SetLicenseStatusFilter(ushort licenseStatus);
        void SetContentType(ACMEContentType contentType);
        void Reset();
        uint Remaining();
        _ACMEGUIDplusVariant NextOne();
    }
}
