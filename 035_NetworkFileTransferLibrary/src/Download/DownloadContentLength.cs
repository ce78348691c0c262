namespace NetworkFileTransferLibrary.Download
{
    using System;
    using System.Diagnostics;
    using System.Net;
    using System.Threading;

    using NetworkFileTransferLibrary.Helper;
    using NetworkFileTransferLibrary.Properties;

    using EvdaZa.Helper;

    /// <summary>
    /// Asks the server for the length of a file on a pool thread. ContentLengthChanged is raised
    /// once for each Start that was not stopped; ContentLength is then the size in bytes, or zero
    /// or less when the size could not be learned (no connection, missing file, no length given).
    /// RealServerPath is the address that answered, after any redirection.
    /// </summary>
    internal sealed class DownloadContentLength : IDisposable
    {
        #region Fields

        private WebRequest webRequest;

        /// <summary>
        /// Counts Start and Stop calls, so an answer that arrives after a Stop or a newer Start is
        /// dropped instead of reported.
        /// </summary>
        private int generation;

        #endregion

        #region Public Events

        public event EventHandler<EventArgs> ContentLengthChanged;

        #endregion

        #region Public Properties

        public long ContentLength { get; private set; }

        public TaskProtocol Protocol { get; private set; }

        public Uri RealServerPath { get; private set; }

        #endregion

        #region Public Methods

        public void Start(string requestUrl, string cookies, string username, string password)
        {
            Stop();
            int current = Interlocked.Increment(ref generation);

            CustomThreadPool.QueueUserWorkItem(() => Query(current, requestUrl, cookies, username, password));
        }

        public void Stop()
        {
            Interlocked.Increment(ref generation);

            var request = Interlocked.Exchange(ref webRequest, null);
            if (request != null)
            {
                request.AbortRequest();
            }
        }

        public void Dispose()
        {
            Stop();
        }

        #endregion

        #region Methods

        private void Query(int current, string requestUrl, string cookies, string username, string password)
        {
            long length = -1;
            TaskProtocol protocol = TaskProtocol.Undefined;
            Uri requestUri;
            Uri.TryCreate(requestUrl, UriKind.Absolute, out requestUri);
            Uri realPath = requestUri;

            WebRequest request = requestUri == null ? null : WebRequestHelper.CreateWebRequest(requestUri);
            if (request != null)
            {
                protocol = request.SetWebRequestForContentLength();
                request.Timeout = (int)Settings.Default.RequestTimeout.TotalMilliseconds;

                var httpRequest = request as HttpWebRequest;
                if (httpRequest != null && !string.IsNullOrEmpty(cookies))
                {
                    httpRequest.CookieContainer = new CookieContainer();
                    httpRequest.CookieContainer.SetCookies(requestUri, cookies);
                }

                if (!string.IsNullOrEmpty(username) && !string.IsNullOrEmpty(password))
                {
                    var credentialCache = new CredentialCache();
                    credentialCache.Add(requestUri, "Basic", new NetworkCredential(username, password));
                    request.Credentials = credentialCache;
                }

                Interlocked.Exchange(ref webRequest, request);
                try
                {
                    // Only the headers are needed; the body is not read, and closing the response
                    // drops the connection, since keep-alive is off.
                    using (WebResponse response = request.GetResponse())
                    {
                        length = response.ContentLength;
                        realPath = response.ResponseUri ?? requestUri;
                    }
                }
                catch (Exception ex)
                {
                    if (!ex.IsWebRequestRelatedException() && !ex.IsIORelatedException())
                    {
                        throw;
                    }

                    Trace.TraceError("DownloadContentLength - cannot get the length of {0}: {1}", requestUrl, ex.Message);
                }

                Interlocked.CompareExchange(ref webRequest, null, request);
            }

            if (current != Thread.VolatileRead(ref generation))
            {
                return;
            }

            ContentLength = length;
            Protocol = protocol;
            RealServerPath = realPath;

            var handler = ContentLengthChanged;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        #endregion
    }
}
