/*
 * Failure HRESULTs 0x80040201 to 0x80040204 in the interface facility, used for property and
 * collection lookups.
 */
#pragma warning disable 1591

namespace RenviDor
{
    public enum NB_ERROR_CODES
    {
        E_PROPERTY_NOT_FOUND = -2147220991,
        E_PROPERTY_TYPE_MISMATCH = -2147220990,
        E_COLLECTION_NOT_FOUND = -2147220989,
        E_COLLECTION_INVALID = -2147220988,
    }
}

#pragma warning restore 1591
