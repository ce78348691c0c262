// Stand-in for the native DeviceConnector component's COM interop: INMDevSPlaceholderTranslator, an accessor interface
// that SmmBasics names only as a key of its accessor map; other helpers will add to these stand-ins later.
namespace DeviceConnectorLib
{
    public interface INMDevSPlaceholderTranslator
    {
    }
}
