// Stand-in for the native device database component's COM interop (NeDevDBLib), which the first commit lacks.
// NeDevDBProfileType: the kind of profile selected for a device.
namespace NeDevDBLib
{
    public enum NeDevDBProfileType
    {
        DEVDB_PROFILETYPE_DEVICE
    }
}
