namespace MiniHub.Views
{
    using System.ComponentModel.Composition;
    using System.Windows.Controls;

    using Elnolin.Sdk.Attributes;

    /// <summary>
    /// The tags of the pictures and videos: picking tags narrows the items to those that carry
    /// them all (ImageVideoTagsViewModel).
    /// </summary>
    [ExportView("ImageVideoLibraryViewMode.ImageVideoTags")]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public partial class ImageVideoTagsView : CommonBrowsingView
    {
        public ImageVideoTagsView()
        {
            InitializeComponent();
        }

        protected override ListBox ContentView
        {
            get { return contentView; }
        }
    }
}
