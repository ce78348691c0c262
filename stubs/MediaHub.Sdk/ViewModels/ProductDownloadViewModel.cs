// Stand-in for the suite's host SDK (MediaHub.Sdk), which the first commit lacks.
// ProductDownloadViewModel: the host's download of products bought in the store, exported by the
// SDK (the host's catalog holds MediaHub.Sdk). The store's download service is not here: Download
// starts nothing and answers false (not downloaded), which the callers handle by activating the
// serial directly; so ProductDownloaded never fires.

using System;
using System.ComponentModel.Composition;
using System.Diagnostics;

namespace Elnolin.Sdk.ViewModels
{
    [Export]
    public class ProductDownloadViewModel
    {
        public event EventHandler<ProductInformationEventArgs> ProductDownloaded;

        /// <summary>
        /// Starts the download of the product from the store path; true when it was started.
        /// </summary>
        public static bool Download(string productName, string pathForDownload, string cookies, ProductInformation productInformation)
        {
            Trace.TraceInformation("Store download service not available: {0} is not downloaded.", productName);
            return false;
        }
    }
}
