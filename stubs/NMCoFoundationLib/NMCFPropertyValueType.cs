// Stand-in for the native NMCoFoundation component's COM interop: NMCFPropertyValueType, the exact type of a complex value in
// a native property container.
namespace NMCoFoundationLib
{
    public enum NMCFPropertyValueType
    {
        NMCF_PVT_TIME,
        NMCF_PVT_DIMENSION,
        NMCF_PVT_POSITION
    }
}
