/*
 * Checks connectivity by sending one synchronous web request to a configured URI with a configured
 * method and timeout. It reports true only when an HTTP 200 response comes back, and false for any
 * web failure.
 */
using MITETOR.Utils.Client.Interface;
using System;
using System.Net;

namespace MITETOR.Utils.Client.Tools
{
    public class InternetConnectionValidator : IValidator
    {
        private string TargetUri { get; set; }
        private string HttpMethod { get; set; }
        private int Timeout { get; set; }

        /// <summary>
        /// Both the URI and the method must be non-empty or an ArgumentNullException is thrown; the
        /// timeout is stored without any range check.
        /// </summary>
        public InternetConnectionValidator(string targetUri, string httpMethod, int timeout)
        {
            if (string.IsNullOrEmpty(targetUri))
                throw new ArgumentNullException("targatUri");
            if (string.IsNullOrEmpty(httpMethod))
                throw new ArgumentNullException("httpMethod");

            TargetUri = targetUri;
            HttpMethod = httpMethod;
            Timeout = timeout;
        }

        public bool Validate()
        {
            return IsConnectedToInternet();
        }

        private bool IsConnectedToInternet()
        {
            try
            {
                var request = WebRequest.Create(TargetUri);
                request.Method = HttpMethod;
                // WebRequest.Timeout is in milliseconds, so 5000 blocks this call for at most
                // about five seconds before the resulting WebException turns into false.
                request.Timeout = Timeout;
                using (var response = request.GetResponse())
                {
                    if (response != null)
                    {
                        // Only status 200 counts; HttpWebRequest raises error statuses such as 404
                        // as a WebException, which is handled below.
                        return (response as HttpWebResponse).StatusCode == HttpStatusCode.OK;
                    }
                    return false;
                }
            }
            catch (WebException)
            {
                // Unreachable hosts, timeouts and error statuses all end here as false; exceptions
                // of other types still propagate to the caller.
                return false;
            }
        }
    }
}
