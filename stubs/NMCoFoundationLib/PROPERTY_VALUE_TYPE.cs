// Stand-in for the native NMCoFoundation component's COM interop: PROPERTY_VALUE_TYPE, the basic
// type of a value in a native property container.
namespace NMCoFoundationLib
{
    public enum PROPERTY_VALUE_TYPE
    {
        STRING,
        LONG,
        BYTES
    }
}
