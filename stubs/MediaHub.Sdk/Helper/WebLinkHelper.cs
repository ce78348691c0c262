// Stand-in for the suite's host SDK (MediaHub.Sdk), which the first commit lacks.
// WebLinkHelper: opens the suite's web links. The licence library resolves a link id to its URL
// (Ellemex.License.CWebLinkAdapter); a link that does not resolve (the licence stand-in resolves
// none) opens nothing.

using System.Diagnostics;
using System.Globalization;
using Ellemex.License;

namespace Elnolin.Sdk.Helper
{
    public static class WebLinkHelper
    {
        /// <summary>
        /// Opens the shop page that advertises the advanced burn features of the given link in the
        /// default browser.
        /// </summary>
        public static void AdvertiseAdvancedBurnFeatures(WebLinkId linkId)
        {
            string url = new CWebLinkAdapter(linkId, CultureInfo.CurrentUICulture).GetURL();
            if (string.IsNullOrEmpty(url))
            {
                return;
            }

            Process.Start(url);
        }

        /// <summary>
        /// The web link of the id, in the UI language; OpenPage opens it in the default browser.
        /// </summary>
        public static IWebLink CreateWebLink(WebLinkId linkId)
        {
            return new CWebLinkAdapter(linkId, CultureInfo.CurrentUICulture);
        }

        /// <summary>
        /// The web link of the id; with requiresRunningNumber the licence's running number is part
        /// of the link (the licence stand-in has none, and resolves no link anyway).
        /// </summary>
        public static IWebLink CreateWebLink(WebLinkId linkId, bool requiresRunningNumber)
        {
            return CreateWebLink(linkId);
        }

        /// <summary>
        /// The web link of a link id the store page passes as a number.
        /// </summary>
        public static IWebLink CreateWebLink(int linkId)
        {
            return CreateWebLink((WebLinkId)linkId);
        }

        public static IWebLink CreateWebLink(int linkId, bool requiresRunningNumber)
        {
            return CreateWebLink((WebLinkId)linkId, requiresRunningNumber);
        }

        /// <summary>
        /// The kinds of link the store page asks the application to open.
        /// </summary>
        public enum LinkType
        {
            kProductLink,
            kEllemexForumLink,
            kTutorialLink,
        }
    }
}
