namespace MiniHub.Views
{
    using System.ComponentModel.Composition;
    using System.Windows.Controls;

    using Elnolin.Sdk.Attributes;
    using Elnolin.Sdk.ViewModels;

    /// <summary>
    /// The items of the view models that show them as CurrentCollectionView: the time view and the
    /// search of the pictures and videos, their marked items and smart albums, and the music smart
    /// playlists.
    /// </summary>
    [ExportView("ImageVideoLibraryViewMode.ImageVideoBrowsing")]
    [ExportView(ViewMode.ImageSearch)]
    [ExportView("MainViewMode.ImageVideoMarked")]
    [ExportView("MainViewMode.PhotoVideoRatedSmartAlbum")]
    [ExportView(MainViewMode.PhotoVideoRecentlySmartAlbum)]
    [ExportView("MainViewMode.PhotoVideoNormalSmartAlbum")]
    [ExportView("MainViewMode.MusicSmartPlaylist")]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public partial class MediaItemsView : CommonBrowsingView
    {
        public MediaItemsView()
        {
            InitializeComponent();
        }

        protected override ListBox ContentView
        {
            get { return contentView; }
        }
    }
}
