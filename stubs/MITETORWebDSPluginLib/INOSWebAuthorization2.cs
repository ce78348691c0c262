// Stand-in for the native MITETOR web plug-in's COM interop: INOSWebAuthorization2, hands the
// final browser URL of a browser sign-in to the plug-in.
namespace MITETORWebDSPluginLib
{
    public interface INOSWebAuthorization2
    {
        void ProcessAuthResponseUrl(string url);
    }
}
