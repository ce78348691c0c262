// Example host: the view of its playlist view mode: the tracks of the playlist shown (their titles;
// the file as tool tip).

using System.ComponentModel.Composition;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using Elnolin.Sdk.Attributes;

namespace PluginHost
{
    [PartCreationPolicy(CreationPolicy.NonShared)]
    [ExportView(PlaylistViewModel.ViewModeName)]
    public class PlaylistView : ListBox
    {
        public PlaylistView()
        {
            SetBinding(ItemsSourceProperty, "ItemContext.Tracks");
            var title = new FrameworkElementFactory(typeof(TextBlock));
            title.SetBinding(TextBlock.TextProperty, new Binding("Title"));
            title.SetBinding(ToolTipProperty, new Binding("Location"));
            ItemTemplate = new DataTemplate { VisualTree = title };
        }
    }
}
