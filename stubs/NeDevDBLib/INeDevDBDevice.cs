// Stand-in for the native device database component's COM interop (NeDevDBLib), which the first commit lacks.
// INeDevDBDevice: one device of the database: its information, special paths and transcoding profiles.
namespace NeDevDBLib
{
    public interface INeDevDBDevice
    {
        INeDevDBValuesLookup QueryDeviceInfo();
        INeDevDBValuesLookup QueryDeviceBasicInfo();
        INeDevDBValuesLookup QueryManufacturers();
        INeDevDBValuesLookup QuerySpecialPathInfo();
        INeDevDBValuesLookup SelectProfileByType(NeDevDBProfileMediaType mediaType, NeDevDBProfileType profileType);
        INeDevDBValuesLookup GetWifiNameFromPidVid(string pid, string vid);
        INeDevDBValuesLookup GetPidVidFromWifiName(string wifiName);
    }
}
