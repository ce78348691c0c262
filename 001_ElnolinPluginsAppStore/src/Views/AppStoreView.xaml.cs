using System.Windows;
using System.Windows.Controls;
using Elnolin.Plugins.AppStore.ViewModels;
using Elnolin.Sdk.Attributes;

namespace Elnolin.Plugins.AppStore.Views
{
    /// <summary>
    /// The store's page: the web browser that the store view model navigates (its PagesContainer),
    /// with the page's window.external (ScriptObject). Each time the view shows the view model, it
    /// opens the store's page that the view model asks for.
    /// </summary>
    [ExportView(AppStoreViewModel.ContractName)]
    public partial class AppStoreView : UserControl
    {
        public AppStoreView()
        {
            InitializeComponent();
            DataContextChanged += AppStoreView_DataContextChanged;
        }

        private void AppStoreView_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            var viewModel = e.NewValue as AppStoreViewModel;
            if (viewModel == null)
            {
                return;
            }

            if (viewModel.PagesContainer != webBrowser)
            {
                webBrowser.ObjectForScripting = new ScriptObject(webBrowser);
                viewModel.PagesContainer = webBrowser;
            }

            viewModel.NavigateToStartPage();
        }
    }
}
