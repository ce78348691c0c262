// Stand-in for the native MITETOR credential storage component's COM interop: INOSCredentialManager,
// a per-domain store of named secrets. Domain selects the record that Has/Get/Put/Del act on.
namespace MITETORCredentialStorageLib
{
    public interface INOSCredentialManager
    {
        string Domain { get; set; }

        bool Has(string key);

        string Get(string key);

        void Put(string key, string value);

        void Del(string key);
    }
}
