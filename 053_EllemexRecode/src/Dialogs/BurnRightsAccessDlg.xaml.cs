using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Windows;
using Ellemex.Recode.ViewModels;
using System.Windows.Navigation;
using Ellemex.License;

namespace Ellemex.Recode.Dialogs
{
    /// <summary>
    /// Interaction logic for BurnRightsAccessDlg.xaml
    /// </summary>
    public partial class BurnRightsAccessDlg
    {
        public BurnRightsAccessDlg()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Hyperlink handler - opens the burn rights web link
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="args">args</param>
        private void DownloadHandler(object sender, RequestNavigateEventArgs args)
        {
            // The link is chosen by id and UI culture, not by the hyperlink's NavigateUri.
            CWebLinkAdapter webLinkAdapter = new CWebLinkAdapter(WebLinkId.kRecode11XBurnRights, CultureInfo.CurrentUICulture);
            //Open link if available
            if (webLinkAdapter != null) { webLinkAdapter.OpenPage(); }
            //Flag as handled so the handling is completed
            args.Handled = true;
        }
    }
}
