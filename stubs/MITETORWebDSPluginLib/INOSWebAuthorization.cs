// Stand-in for the native MITETOR web plug-in's COM interop: INOSWebAuthorization, the
// browser-based sign-in of the selected provider.
namespace MITETORWebDSPluginLib
{
    public interface INOSWebAuthorization
    {
        bool IsAuthorizationRequired();

        string GetAuthorizationUrl();

        void FinishAuthorization();

        bool ResetAuthorization();
    }
}
