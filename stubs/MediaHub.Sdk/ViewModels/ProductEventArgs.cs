// Stand-in for the suite's host SDK (MediaHub.Sdk), which the first commit lacks.
// ProductEventArgs: the data of IAppStore's product events (purchased, downloaded, installed),
// made for the product's name: once known, its serial number.

using System;

namespace Elnolin.Sdk.ViewModels
{
    public class ProductEventArgs : EventArgs
    {
        public ProductEventArgs(string productName)
        {
        }

        public string SerialNumber { get; set; }
    }
}
