namespace MiniHub.Views {
    using Elnolin.Sdk.Attributes;
    using System.ComponentModel.Composition;
    
    
    /// <summary>
    /// ExternalPlaylistView
    /// </summary>
    [PartCreationPolicy(CreationPolicy.NonShared)]
    [ExportView("MiniHubViewModel.ExternalPlaylist")]
    public partial class ExternalPlaylistView : CommonBrowsingView {
        
        /// <summary>
        /// ExternalPlaylistView
        /// </summary>
        public ExternalPlaylistView() : 
                base() {
            this.InitializeComponent();
        }
        
        protected override System.Windows.Controls.ListBox ContentView {
            get {
                return this.contentView;
            }
        }
    }
}
