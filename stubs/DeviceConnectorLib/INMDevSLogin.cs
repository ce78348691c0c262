// Stand-in for the native DeviceConnector component's COM interop: INMDevSLogin, the accessor that signs an account in and out
// of the cloud connector ("nc://"). No connector is installed, so UriAccessFactory never hands one out.
namespace DeviceConnectorLib
{
    public interface INMDevSLogin
    {
        void Login(string user, string password);
        void Logout(string user);
    }
}
