// Stand-in for the suite's host SDK (MediaHub.Sdk), which the first commit lacks.
// AppStoreTopicHelper: the form data that asks the suite's web service for the page of a topic
// (a web link id), for the user's country (empty when not known).

using System;
using System.Globalization;
using System.Text;
using Ellemex.License;

namespace Elnolin.Sdk.Helper
{
    public static class AppStoreTopicHelper
    {
        public static byte[] GetPostDataOfTopicId(WebLinkId topicId, string countryCode)
        {
            string form = string.Format(CultureInfo.InvariantCulture, "topicid={0}&country={1}",
                (int)topicId, Uri.EscapeDataString(countryCode ?? string.Empty));
            return Encoding.UTF8.GetBytes(form);
        }

        /// <summary>
        /// The same form data with the product generation (-1: none) and the caller's XML snippet
        /// of further parameters (empty: none).
        /// </summary>
        public static byte[] GetPostDataOfTopicId(WebLinkId topicId, int generationId, string countryCode, string xmlSnippet)
        {
            string form = string.Format(CultureInfo.InvariantCulture, "topicid={0}&genid={1}&country={2}&xml={3}",
                (int)topicId, generationId, Uri.EscapeDataString(countryCode ?? string.Empty), Uri.EscapeDataString(xmlSnippet ?? string.Empty));
            return Encoding.UTF8.GetBytes(form);
        }
    }
}
