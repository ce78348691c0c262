// Stand-in for the native MITETOR web plug-in's COM interop: the sign-in kind of the selected
// provider (INOSWeb.AuthType). Callers drop "AuthType" from the member name and parse the rest.
namespace MITETORWebDSPluginLib
{
    public enum MITETORAuthType
    {
        AuthTypeLogin,
        AuthTypeAuthorization
    }
}
