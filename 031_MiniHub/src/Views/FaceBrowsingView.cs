namespace MiniHub.Views
{
    using System.ComponentModel.Composition;
    using System.Windows.Controls;
    using System.Windows.Data;

    using Elnolin.Sdk.Attributes;

    /// <summary>
    /// The view of the faces: the face stacks of the view model's StackCollectionView, one per
    /// person. A face item is FaceItemWidthToHeightFactor times as high as it is wide.
    /// </summary>
    [ExportView("MainViewMode.FaceBrowsing")]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class FaceBrowsingView : UserControl
    {
        public const double FaceItemWidthToHeightFactor = 1.0;

        public FaceBrowsingView()
        {
            var list = new ListBox();
            list.SetBinding(ItemsControl.ItemsSourceProperty, new Binding("StackCollectionView"));
            Content = list;
        }
    }
}
