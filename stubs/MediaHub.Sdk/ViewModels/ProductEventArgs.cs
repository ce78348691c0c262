// Stand-in for the suite's host SDK (MediaHub.Sdk), which the first commit lacks.
// ProductEventArgs: the data of IAppStore's product events (purchased, downloaded, installed):
// the product's name and, once known, its serial number.

using System;

namespace Elnolin.Sdk.ViewModels
{
    public class ProductEventArgs : EventArgs
    {
        public ProductEventArgs(string productName)
        {
            ProductName = productName;
        }

        public string ProductName { get; private set; }

        public string SerialNumber { get; set; }
    }
}
