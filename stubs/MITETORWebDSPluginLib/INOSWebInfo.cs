// Stand-in for the native MITETOR web plug-in's COM interop: INOSWebInfo, the selected provider's
// categories, media types, restrictions and links.
using NMCoFoundationLib;

namespace MITETORWebDSPluginLib
{
    public interface INOSWebInfo
    {
        INMCFConstStringStringDictionary AvailableCategories { get; }

        INMCFConstStringList SupportedMediaTypes { get; }

        object GetRestriction(string key);

        string GetLink(MITETORInfoLinkType linkType);
    }
}
