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
    }
}
