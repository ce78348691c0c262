namespace MiniHub.Views
{
    using System.ComponentModel.Composition;
    using System.Windows.Controls;
    using System.Windows.Data;

    using Elnolin.Sdk.Attributes;

    /// <summary>
    /// The view of the faces: the face stacks of the view model's StackCollectionView, one per
    /// person. A face item is FaceItemWidthToHeightFactor times as high as it is wide. The faces
    /// picked in the list go to the view model and are added like the items of the other views.
    /// </summary>
    [ExportView("MainViewMode.FaceBrowsing")]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class FaceBrowsingView : CommonBrowsingView
    {
        public const double FaceItemWidthToHeightFactor = 1.0;

        private readonly ListBox list = new ListBox { SelectionMode = SelectionMode.Extended };

        public FaceBrowsingView()
        {
            list.SetBinding(ItemsControl.ItemsSourceProperty, new Binding("StackCollectionView"));
            Content = list;
        }

        protected override ListBox ContentView
        {
            get { return list; }
        }
    }
}
