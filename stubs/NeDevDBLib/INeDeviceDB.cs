// Stand-in for the native device database component's COM interop (NeDevDBLib), which the first commit lacks.
// INeDeviceDB: an opened device database.
namespace NeDevDBLib
{
    public interface INeDeviceDB
    {
        INeDevDBDeviceEnum EnumDevices();
        INeDevDBDevice QueryDevice(string identType, string identValue);
        INeDevDBValuesLookup QueryIdentTypeValueByModelID(string modelId);
    }
}
