namespace MiniHub.Views {
    
    
    /// <summary>
    /// MarkedMusicView
    /// </summary>
    [Elnolin.Sdk.Attributes.ExportViewAttribute("MainViewMode.MusicMarked")]
    [System.ComponentModel.Composition.PartCreationPolicyAttribute(System.ComponentModel.Composition.CreationPolicy.NonShared)]
    public partial class MarkedMusicView : CommonBrowsingView {

        /// <summary>
        /// MarkedMusicView
        /// </summary>
        public MarkedMusicView() {
            this.InitializeComponent();
        }

        protected override System.Windows.Controls.ListBox ContentView {
            get {
                return this.contentView;
            }
        }
    }
}
