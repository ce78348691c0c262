// Stand-in for the native MITETORMetaData component's COM interop: NOSMDMessageType, the severity of
// a message; the managed side only passes it along, so no value is named here.
namespace MITETORMetaDataLib
{
    public enum NOSMDMessageType
    {
    }
}
