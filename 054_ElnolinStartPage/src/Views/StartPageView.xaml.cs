using System.ComponentModel.Composition;
using System.Windows.Controls;
using Elnolin.Sdk.Attributes;

namespace Elnolin.StartPage.Views
{
    /// <summary>
    /// The start page's view (its view model is StartPageViewModel): the media library, faces and
    /// burn and copy groups with their tasks, and the guided start of a project.
    /// </summary>
    [PartCreationPolicy(CreationPolicy.NonShared)]
    [ExportView("MainViewMode.StartPage")]
    public partial class StartPageView : UserControl
    {
        public StartPageView()
        {
            InitializeComponent();
        }
    }
}
