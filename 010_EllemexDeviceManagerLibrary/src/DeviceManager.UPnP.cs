/*
 * Declares one enumeration whose thirteen members take values zero through twelve in declaration
 * order.
 */
namespace Ellemex.DeviceManagerLibrary
{
    public enum UnknownDeviceElementNodeName
    {
        Identification,
        Pid,
        VId,
        TypeId,
        Name,
        AudioPath,
        PhotoPath,
        VideoPath,
        VideoOption,
        BestFounded,
        Manufacture,
        ModelId,
        ModelType
    }
}
