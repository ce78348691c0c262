// Stand-in for the native MITETOR web plug-in's COM interop: INOSWebUpdate, the plug-in's
// online self-update.
namespace MITETORWebDSPluginLib
{
    public interface INOSWebUpdate
    {
        bool IsUpdateAvailable();

        bool IsUpdateRequired();

        void Update();
    }
}
