using System.Windows.Input;
using Ellemex.License;
using Elnolin.Sdk;
using Elnolin.Sdk.Helper;
using Elnolin.Sdk.ViewModels;
using System;
using System.Globalization;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace Elnolin.Plugins.AppStore.ViewModels
{
    /// <summary>
    /// Class to be bound as window.external in JavaScript.
    /// </summary>
    [ComVisible(true)]
    public class ScriptObject
    {
        /// <summary>
        /// {0} is replaced by the session id. For example, "abc" gives "NCSS=abc; path=/;
        /// domain=.mediastore.example".
        /// </summary>
        private const string SessionCookieFormatter = "NCSS={0}; path=/; domain=.mediastore.example";

        private readonly WebBrowser pagesContainer;

        /// <summary>
        /// pagesContainer may be null. OnProductPurchased then sends empty cookie parameters.
        /// </summary>
        public ScriptObject(WebBrowser pagesContainer)
        {
            this.pagesContainer = pagesContainer;
        }

        /// <summary>
        /// Notifies the view model the user has logged in from the store cloud
        /// </summary>
        /// <param name="sessionId">The id of the session</param>
        /// <param name="token">The token of the logged user</param>
        public void OnUserLoggedOn(string sessionId, string token)
        {
            // Every callback resolves its service at call time. When nothing is exported, the call
            // from script is ignored without error.
            var userAuthentication = CompositionHelper.Default.Container.GetExportedValueOrDefault<IUserAuthentication>();
            if (userAuthentication != null)
            {
                // InvariantCulture keeps the cookie text independent of the user's locale.
                var sessionCookie = string.Format(CultureInfo.InvariantCulture, SessionCookieFormatter, sessionId);
                userAuthentication.ForwardSession(sessionCookie, token, false);
            }
        }

        /// <summary>
        /// Notifies the view model the user has logged out from the store cloud
        /// </summary>
        public void OnUserLoggedOut()
        {
            var userAuthentication = CompositionHelper.Default.Container.GetExportedValueOrDefault<IUserAuthentication>();
            // LogOff is called only while authenticated, so repeated logout notifications from the
            // page have no further effect.
            if ((userAuthentication != null) && (userAuthentication.IsAuthenticated))
            {
                userAuthentication.LogOff(false); 
            }
        }

        /// <summary>
        /// Notifies the view model a product has been purchased from the store cloud
        /// </summary>
        /// <param name="productName">The product name</param>
        /// <param name="pathForDownload">Download path for extensions</param>
        /// <param name="license">The license of the purchased product</param>
        public void OnProductPurchased(string productName, string pathForDownload, string license)
        {
            var appStore = CompositionHelper.Default.Container.GetExportedValueOrDefault<IAppStore>();
            if (appStore != null)
            {
                // Each link of the chain is checked, so a missing document or empty cookie yields
                // an empty string. Semicolons become commas, for example "a=1; b=2" becomes "a=1,
                // b=2".
                var cookieParams = pagesContainer != null && pagesContainer.Document != null && !string.IsNullOrEmpty(pagesContainer.Document.Cookie) ?
                    pagesContainer.Document.Cookie.Replace(';', ',') : string.Empty;

                // The fifth argument is true exactly when pathForDownload is null or empty.
                appStore.Purchase(productName, pathForDownload, license, false, string.IsNullOrEmpty(pathForDownload), cookieParams);
            }
        }

        /// <summary>
        /// Notifies the view model the Epp is loaded and can be reloaded
        /// </summary>
        public void OnReloadStore()
        {
            var appStore = CompositionHelper.Default.Container.GetExportedValueOrDefault<IAppStore>();
            if (appStore != null)
            {
                appStore.NavigateTo(WebLinkId.WL_MEDIAHOME_STORE, -1, string.Empty, StoreLinkType.StoreDefaultTag);
            }
        }

        /// <summary>
        /// Notifies the view model that a photobook has been purchased
        /// </summary>
        /// <param name="referenceIds">reference ids</param>
        public void OnPhotobookPurchased(string referenceIds)
        {
            var appStore = CompositionHelper.Default.Container.GetExportedValueOrDefault<IAppStore>();
            if (appStore != null)
            {
                appStore.OnPhotobookPurchased(referenceIds);
            }
        }

        /// <summary>
        /// Notifies the view model that tthe shop country and archive country doesn't match
        /// </summary>
        public void OnPhotobookCountryMismatch()
        {
            var appStore = CompositionHelper.Default.Container.GetExportedValueOrDefault<IAppStore>();
            if (appStore != null)
            {
                appStore.OnPhotobookCountryMismatch();
            }
        }

        /// <summary>
        /// Triggers photo product creation.
        /// </summary>
        public void OnCreatePhotoProduct()
        {
            // Both script names run the same photobook command.
            OnCreatePhotobook();
        }

        /// <summary>
        /// Triggers photobook creation.
        /// </summary>
        public void OnCreatePhotobook()
        {
            // The export is a factory taking an ISelectionProvider. It is given null, and the
            // created command is executed with a null parameter.
            var createPhotobookCommand = CompositionHelper.Default.Container.GetExportedValueOrDefault<Func<ISelectionProvider, ICommand>>("CreatePhotoproductPhotobookCommand");
            if (createPhotobookCommand != null)
            {
                var createSellingPageCommandInstance = createPhotobookCommand(null);
                createSellingPageCommandInstance.Execute(null);
            }
        }

        /// <summary>
        /// Triggers card creation.
        /// </summary>
        public void OnCreateCard()
        {
            // Same pattern as OnCreatePhotobook, resolved under the card contract name.
            var createPhotobookCommand = CompositionHelper.Default.Container.GetExportedValueOrDefault<Func<ISelectionProvider, ICommand>>("CreatePhotoproductCardCommand");
            if (createPhotobookCommand != null)
            {
                var createSellingPageCommandInstance = createPhotobookCommand(null);
                createSellingPageCommandInstance.Execute(null);
            }
        }

        /// <summary>
        /// Triggers calendar creation.
        /// </summary>
        public void OnCreateCalendar()
        {
            // Same pattern, resolved under the calendar contract name.
            var createPhotobookCommand = CompositionHelper.Default.Container.GetExportedValueOrDefault<Func<ISelectionProvider, ICommand>>("CreatePhotoproductCalendarCommand");
            if (createPhotobookCommand != null)
            {
                var createSellingPageCommandInstance = createPhotobookCommand(null);
                createSellingPageCommandInstance.Execute(null);
            }
        }

        /// <summary>
        /// Triggers open topic
        /// </summary>
        /// <param name="topicId">Id of the topic/page to advertise in the store</param>
        /// <param name="genIdExtension">Optional extension Id to be opened once in Gen.Studio</param>
        /// <param name="linkType">Specifies what kind of link to resolve</param>
        /// <param name="requiresRunningNumber">Specifies if the link requires a running number</param>
        public void OnAdvertiseExtension(string topicId, string genIdExtension, int linkType, int requiresRunningNumber)
        {
            Int32 linkedProductionId;

            // If topicId is not an integer, the method does nothing.
            if (Int32.TryParse(topicId, out linkedProductionId)) 
            {
                // linkType arrives from script as an int and is compared with the enum values. Any
                // value that is not listed falls through to the final branch.
                if (linkType == (int)WebLinkHelper.LinkType.kProductLink)
                {                
                    // The link is disposed once the page is opened. A nonzero
                    // requiresRunningNumber means true.
                    using (var link = WebLinkHelper.CreateWebLink(linkedProductionId, requiresRunningNumber != 0))
                    {
                        link.OpenPage();
                    }
                }
                else if (linkType == (int)WebLinkHelper.LinkType.kEllemexForumLink)
                {
                    var appStore = CompositionHelper.Default.Container.GetExportedValueOrDefault<IAppStore>();
                    if (appStore != null)
                    {
                        // The parsed number is cast straight to WebLinkId, with no range check in
                        // this method.
                        appStore.NavigateTo((WebLinkId)linkedProductionId);
                    }
                }
                else if (linkType == (int)WebLinkHelper.LinkType.kTutorialLink)
                {
                    var appStore = CompositionHelper.Default.Container.GetExportedValueOrDefault<IAppStore>();
                    if (appStore != null)
                    {
                        // Only tutorial links pass the running-number flag to NavigateTo.
                        appStore.NavigateTo((WebLinkId)linkedProductionId, -1, string.Empty, StoreLinkType.TutorialTag, requiresRunningNumber != 0);
                    }
                }
                else
                {
                    var appStore = CompositionHelper.Default.Container.GetExportedValueOrDefault<IAppStore>();
                    if (appStore != null)
                    {
                        // This does the same as the forum branch. It covers every unrecognised
                        // linkType.
                        appStore.NavigateTo((WebLinkId)linkedProductionId);
                    }
                }
            }
        }
    }
}
