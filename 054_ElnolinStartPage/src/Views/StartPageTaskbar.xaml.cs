using System.ComponentModel.Composition;
using System.Windows.Controls;

using Elnolin.Sdk;
using Elnolin.Sdk.ViewModels;
using Elnolin.Sdk.Attributes;




namespace Elnolin.StartPage.Views {
    /// <summary>
    ///     The StartPage taskbar usercontrol.
    /// </summary>
    [PartCreationPolicy(CreationPolicy.NonShared)]
    [ExportTaskbar("MainViewMode.StartPage")]
    public partial class StartPageTaskbar : UserControl {

        /// <summary>
        ///     Initializes a new instance of the <see cref="StartPageTaskbar" /> class.
        /// </summary>
        public StartPageTaskbar() {
            // Loads the empty XAML; one new instance is created for each import, exported for the
            // start page view mode.
            InitializeComponent();
        }
    }
}
