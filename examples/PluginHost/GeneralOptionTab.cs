// Example host: the general page of its options dialog ("GeneralOptionTab"): only the extensions
// that the plug-ins export for it (the start page's options, for one).

using Elnolin.Sdk.Attributes;

namespace PluginHost
{
    [ExportOptionTab(0)]
    public class GeneralOptionTab : ExtendedOptionTab
    {
        public GeneralOptionTab()
            : base("GeneralOptionTab", null, null)
        {
        }
    }
}
