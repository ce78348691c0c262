// Stand-in for the native MITETOR web plug-in's COM interop: MITETORUsageType, which communities
// a provider enumeration asks for (any, upload-capable or download-capable).
namespace MITETORWebDSPluginLib
{
    public enum MITETORUsageType
    {
        NW_US_DEFAULT,
        NW_US_UPLOAD,
        NW_US_DOWNLOAD
    }
}
