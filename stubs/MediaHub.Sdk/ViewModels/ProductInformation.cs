// Stand-in for the suite's host SDK (MediaHub.Sdk), which the first commit lacks.
// ProductInformation: a product bought in the store, as the download and the installation carry it:
// its name, serial number (License), whether the application must restart for it (NeedUpdated)
// and whether it is a store extension.

namespace Elnolin.Sdk.ViewModels
{
    public class ProductInformation
    {
        public string Name { get; set; }

        public string License { get; set; }

        public bool NeedUpdated { get; set; }

        public bool IsExtension { get; set; }
    }
}
