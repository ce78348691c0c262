// Stand-in for the suite's host SDK (MediaHub.Sdk), which the first commit lacks.
// ProductInstallationViewModel: the host's installation of downloaded store products, exported by
// the SDK (the host's catalog holds MediaHub.Sdk). The store's installer service is not here:
// Install installs nothing (ProductInstalled never fires), and so no product is ever being
// installed.

using System;
using System.ComponentModel.Composition;
using System.Diagnostics;

namespace Elnolin.Sdk.ViewModels
{
    [Export]
    public class ProductInstallationViewModel
    {
        public event EventHandler<ProductInformationEventArgs> ProductInstalled;

        public void Install(string localPath, ProductInformation productInformation)
        {
            Trace.TraceInformation("Store installer service not available: {0} is not installed.", localPath);
        }

        /// <summary>
        /// True while the named product is being installed.
        /// </summary>
        public bool IsInstalling(string productName)
        {
            return false;
        }
    }
}
