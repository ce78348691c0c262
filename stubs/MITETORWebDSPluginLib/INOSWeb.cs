// Stand-in for the native MITETOR web plug-in's COM interop: INOSWeb, provider selection,
// provider enumeration and the named property bag the other interfaces read.
using System.Collections.Generic;
using NMCoFoundationLib;

namespace MITETORWebDSPluginLib
{
    public interface INOSWeb
    {
        /// <summary>
        /// The provider (community id) the other calls on this object act on.
        /// </summary>
        string Provider { get; set; }

        MITETORAuthType AuthType { get; }

        IDictionary<string, string> Property { get; }

        INMCFStringEnumerator EnumProviderIds(MITETORUsageType usageType);
    }
}
