// Stand-in for the suite's host SDK (MediaHub.Sdk), which the first commit lacks.
// IAppStore: the application's store, exported by the App Store plug-in (001 AppStoreViewModel):
// store navigation, purchases, serial number activation and the store page's photo book events.

using System;
using Ellemex.License;
using Elnolin.Sdk.ViewModels;

namespace Elnolin.Sdk
{
    public interface IAppStore
    {
        event EventHandler<ActivationEventArgs> SerialNumberActivated;

        event EventHandler<ActivationEventArgs> SerialNumberInactivated;

        void NavigateTo(WebLinkId topic, int genId = -1, string xmlSnippet = "", StoreLinkType storeLinkType = StoreLinkType.StartPage, bool runningNumberRequired = false);

        void Load(WebLinkId topic, int genId, string xmlSnippet);

        void Purchase(string productName, string pathForDownload, string license, bool needUpdated, bool isExtension, string cookies);

        bool CheckSerialNumber(string serialNumber);

        ILicenseSetup.Error Activate(string serialNumber);

        void Inactivate(string serialNumber);

        bool RemoveProductNotification(params EllemexProductId[] productIds);

        void OnPhotobookPurchased(string referenceIds);

        void OnPhotobookCountryMismatch();
    }
}
