// Stand-in for the native MITETOR web plug-in's COM interop: MITETORInfoLinkType, the kind of
// community link INOSWebInfo.GetLink returns.
namespace MITETORWebDSPluginLib
{
    public enum MITETORInfoLinkType
    {
        NOSINFO_LINK_TYPE_REGISTRATION,
        NOSINFO_LINK_TYPE_TERMSOFUSE
    }
}
