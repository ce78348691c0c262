namespace MITETOR.WebCommunity.Core.Extensions
{
    using MITETORWebDSPluginLib;

    /// <summary>
    /// Helpers for the per-thread plugin instance.
    /// </summary>
    public static class WebPluginExtensions
    {
        /// <summary>
        /// Selects the given community on the plugin; it is only switched when another provider
        /// is selected, so the current provider's state stays as it is.
        /// </summary>
        public static void SetProviderSafely(this INOSWeb mitetorWeb, string id)
        {
            if (mitetorWeb.Provider != id)
            {
                mitetorWeb.Provider = id;
            }
        }
    }
}
