/*
 * Registers a view mode selector through the ExportViewModeSelector attribute. Its title comes
 * from a localized resource string, and its view mode and item context return the same fixed
 * string.
 */
using Elnolin.Plugins.Sync.Resources;
using Elnolin.Sdk.Attributes;

namespace Elnolin.Plugins.Sync.ViewModels
{
    [Elnolin.Sdk.Attributes.ExportViewModeSelector("Moveit.DeviceBrowsingSync", 2)]
    public class DeviceBrowsingSyncViewModeSelector : Elnolin.Sdk.Composition.IViewModeSelector
    {
        public string Title
        {
            get
            {
                return Strings.IDS_SYNCPLUGIN_SYNC_TO;
            }
        }

        /// <summary>
        /// ViewMode and ItemContext return the same string as the attribute key.
        /// </summary>
        public object ViewMode
        {
            get { return "Moveit.DeviceBrowsingSync"; }
        }
        public object ItemContext
        {
            get { return "Moveit.DeviceBrowsingSync"; }
        }
    }
}
