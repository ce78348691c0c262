// Stand-in for the native MITETOR web plug-in's COM interop: INOSWebLogin, user name and password
// sign-in (the credentials are set through INOSWeb.Property "login" and "password").
namespace MITETORWebDSPluginLib
{
    public interface INOSWebLogin
    {
        bool LoggedIn { get; }

        string UserName { get; }

        bool Login();

        bool Logout();
    }
}
