// Stand-in for the native NMCoFoundation component's COM interop: NMCFBasicPropertyValueType, the basic type of a value in a
// native property container.
namespace NMCoFoundationLib
{
    public enum NMCFBasicPropertyValueType
    {
        NMCF_PVBT_NONE,
        NMCF_PVBT_STRING,
        NMCF_PVBT_INTEGER,
        NMCF_PVBT_INT64,
        NMCF_PVBT_BOOLEAN,
        NMCF_PVBT_REAL,
        NMCF_PVBT_BYTES,
        NMCF_PVBT_COMPLEX
    }
}
