// Stand-in for the suite's host SDK (MediaHub.Sdk), which the first commit lacks.
// ProductInformationEventArgs: the data of the download's and the installation's events: the
// product and the local path of its downloaded file.

using System;

namespace Elnolin.Sdk.ViewModels
{
    public class ProductInformationEventArgs : EventArgs
    {
        public ProductInformation ProductInformation { get; private set; }

        public string LocalPath { get; private set; }
    }
}
