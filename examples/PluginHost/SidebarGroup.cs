// Example host: a root entry of its sidebar: a sidebar category that a plug-in exports, with its
// own items, then the items of the sidebar item providers exported for it (by their ParentId, in
// their priority order). Providers whose ParentId names none of the exported categories fill an
// entry of the host's own, titled with that id (e.g. "Sidebar.Playlists").

using System.Collections;
using System.Collections.Generic;
using System.ComponentModel.Composition.Hosting;
using System.Linq;
using Elnolin.Sdk.Attributes;
using Elnolin.Sdk.Interfaces;
using Elnolin.Sdk.ViewModels;

namespace PluginHost
{
    public class SidebarGroup
    {
        private SidebarGroup(SidebarCategory category, string title, IEnumerable<IList> itemLists)
        {
            Category = category;
            Title = title;
            ItemLists = itemLists.ToList();
        }

        /// <summary>
        /// The plug-in's category; null for an entry of the host's own.
        /// </summary>
        public SidebarCategory Category { get; private set; }

        public string Title { get; private set; }

        public IList<IList> ItemLists { get; private set; }

        public static IList<SidebarGroup> FromComposition(CompositionContainer container)
        {
            var providers = container.GetExports<IItemsProvider, IExportSidebarItemMetadata>("SidebarItemsProvider")
                .OrderBy(provider => provider.Metadata.Priority).ToList();
            var categories = container.GetExportedValues<SidebarCategory>().ToList();
            var groups = categories.Select(category => new SidebarGroup(category, category.Title,
                new[] { category.Items }.Concat(providers.Where(provider => provider.Metadata.ParentId == category.Id).Select(provider => provider.Value.Items))));
            var hostGroups = providers.Where(provider => categories.All(category => category.Id != provider.Metadata.ParentId))
                .GroupBy(provider => provider.Metadata.ParentId)
                .Select(parent => new SidebarGroup(null, parent.Key, parent.Select(provider => provider.Value.Items)));
            return groups.Concat(hostGroups).ToList();
        }
    }
}
