namespace MiniHub.Views
{
    using System.ComponentModel.Composition;
    using System.Windows.Controls;

    using Elnolin.Sdk.Attributes;

    /// <summary>
    /// The pictures of the persons of a face group (FacesGroupViewModel.Items).
    /// </summary>
    [ExportView("MainViewMode.FacesGroup")]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public partial class FacesGroupView : CommonBrowsingView
    {
        public FacesGroupView()
        {
            InitializeComponent();
        }

        protected override ListBox ContentView
        {
            get { return contentView; }
        }
    }
}
