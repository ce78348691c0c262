// Stand-in for the native device database component's COM interop (NeDevDBLib), which the first commit lacks.
// INeDevDBDeviceEnum: the devices of the database, by model id, and the list of tested devices.
namespace NeDevDBLib
{
    public interface INeDevDBDeviceEnum
    {
        INeDevDBDevice GetDevice(int modelId);
        INeDevDBValuesLookup GetTestedDevices();
    }
}
