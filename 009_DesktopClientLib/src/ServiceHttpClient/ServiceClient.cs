using System;
using System.Collections.Generic;

namespace DesktopClientLib.ServiceHttpClient
{
    /// <summary>
    /// Entry point of the phone's HTTP service: opens requests relative to one base URL and
    /// records, per base URL, when a response last came back.
    /// </summary>
    public class ServiceClient
    {
        private static readonly Dictionary<string, long> sLastActiveTimes = new Dictionary<string, long>();

        private readonly Uri baseUri;

        public ServiceClient(Uri baseUri)
        {
            this.baseUri = baseUri;
        }

        /// <summary>
        /// The relative path is resolved against the base URL, so a base URL should end in "/".
        /// </summary>
        public ServiceRequest OpenRequest(Uri relativeUri, ServiceQueryParams queryParams)
        {
            UriBuilder builder = new UriBuilder(new Uri(baseUri, relativeUri));
            string query = queryParams != null ? queryParams.getQueryString() : "";
            if (query.Length > 0)
            {
                builder.Query = query;
            }
            return new ServiceRequest(this, builder.Uri);
        }

        public string GetBaseUrl()
        {
            return baseUri.ToString();
        }

        /// <summary>
        /// DateTime ticks of the last response from that base URL, 0 if none came yet.
        /// </summary>
        public static long GetLastActiveTime(string baseUrl)
        {
            lock (sLastActiveTimes)
            {
                long ticks;
                return sLastActiveTimes.TryGetValue(baseUrl, out ticks) ? ticks : 0;
            }
        }

        internal void MarkActive()
        {
            lock (sLastActiveTimes)
            {
                sLastActiveTimes[GetBaseUrl()] = DateTime.Now.Ticks;
            }
        }
    }
}
