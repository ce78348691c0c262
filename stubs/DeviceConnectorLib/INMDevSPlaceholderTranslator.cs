// Stand-in for the native DeviceConnector component's COM interop: INMDevSPlaceholderTranslator, the accessor that translates a device's folder placeholders.
namespace DeviceConnectorLib
{
    public interface INMDevSPlaceholderTranslator
    {
    }
}
