// Stand-in for the native MITETORMetaData component's COM interop: Role, one credit of a role list:
// the person's name and the role id.
namespace MITETORMetaDataLib
{
    public class Role
    {
        public string Name { get; set; }
        public string ID { get; set; }
    }
}
