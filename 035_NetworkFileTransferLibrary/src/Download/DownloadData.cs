/*
 * Downloads one inclusive byte range of a remote file and tracks progress in CurrentPosition, so a
 * stopped range can be resumed from where it ended. The range round-trips as text: ToString writes
 * "start,end,current" and the string constructor parses it back. The public Start must run first,
 * because it stores the URI, cookie and credentials that the private Start and Retry reuse. The
 * private Start builds a ranged WebRequest and queues the blocking response handling on
 * CustomThreadPool. Download then raises DataReceived for each chunk and ends with one
 * DownloadFinished. The manual-reset downloadFinishedEvent is reset when a run begins and set when
 * it ends, and Stop aborts the request and waits on it.
 */
namespace NetworkFileTransferLibrary.Download
{
    using System;
    using System.Diagnostics;
    using System.Globalization;
    using System.IO;
    using System.Net;
    using System.Threading;

    using NetworkFileTransferLibrary.Helper;

    using EvdaZa.Helper;

    internal class DownloadData : IDisposable
    {
        #region Fields

        /// <summary>
        /// One buffer is reused for every read and passed to DataReceived handlers. A handler must
        /// consume or copy Data before returning, because the next read overwrites it.
        /// </summary>
        private byte[] readBuffer = new byte[Properties.Settings.Default.ReadFileSize];

        private Uri requestUri;
        private string requestCookie;
        private string requestUsername;
        private string requestPassword;

        private WebRequest webRequest;

        private EventHandler<DownloadFinishedEventArgs> downloadFinished;

        private EventHandler<DataReceivedEventArgs> dataReceived;

        /// <summary>
        /// Created signaled, so Stop on an object that never started returns at once. Reset by each
        /// run and set when that run ends.
        /// </summary>
        private EventWaitHandle downloadFinishedEvent = new EventWaitHandle(true, EventResetMode.ManualReset);

        #endregion

        #region Constructors and Destructors

        public DownloadData(long start, long end, long current)
        {
            StartPosition = start;
            EndPosition = end;
            CurrentPosition = current;
        }

        /// <summary>
        /// Parses the "start,end,current" form produced by ToString. For example, "0,1023,512"
        /// gives Start 0, End 1023 and Current 512. Fewer than three fields or a non-numeric field
        /// throws FormatException, and fields after the third are ignored.
        /// </summary>
        public DownloadData(string config)
            : this(0, 0, 0)
        {
            string[] array = config.Split(',');

            if (array.Length <= 2)
            {
                throw new FormatException("bad format!!!!");
            }

            long result = 0;
            if (!long.TryParse(array[0], out result))
            {
                throw new FormatException("bad format!!!!");
            }

            StartPosition = result;

            long end = 0;
            if (!long.TryParse(array[1], out end))
            {
                throw new FormatException("bad format!!!!");
            }

            EndPosition = end;

            long current = 0;
            if (!long.TryParse(array[2], out current))
            {
                throw new FormatException("bad format!!!!");
            }

            CurrentPosition = current;
        }

        #endregion

        #region Public Events

        public event EventHandler<DownloadFinishedEventArgs> DownloadFinished
        {
            add
            {
                // Lock-free subscribe: combine with the delegate just read and store the result
                // only if the field still holds that delegate. Otherwise retry with the newer
                // value, so concurrent subscriptions are not lost.
                EventHandler<DownloadFinishedEventArgs> originalHandler = downloadFinished;
                EventHandler<DownloadFinishedEventArgs> comparedHandler;
                do
                {
                    comparedHandler = originalHandler;

                    EventHandler<DownloadFinishedEventArgs> newHandler =
                        (EventHandler<DownloadFinishedEventArgs>)
                        Delegate.Combine(comparedHandler, value);

                    originalHandler = Interlocked.CompareExchange(
                        ref downloadFinished, newHandler, comparedHandler);
                }
                while (originalHandler != comparedHandler);
            }

            remove
            {
                // Same compare-and-swap retry loop as add, using Delegate.Remove.
                EventHandler<DownloadFinishedEventArgs> originalHandler = downloadFinished;
                EventHandler<DownloadFinishedEventArgs> comparedHandler;
                do
                {
                    comparedHandler = originalHandler;

                    EventHandler<DownloadFinishedEventArgs> newHandler =
                        (EventHandler<DownloadFinishedEventArgs>)
                        Delegate.Remove(comparedHandler, value);

                    originalHandler = Interlocked.CompareExchange(
                        ref downloadFinished, newHandler, comparedHandler);
                }
                while (originalHandler != comparedHandler);
            }
        }

        public event EventHandler<DataReceivedEventArgs> DataReceived
        {
            add
            {
                // Same lock-free compare-and-swap pattern as DownloadFinished.
                EventHandler<DataReceivedEventArgs> originalHandler = dataReceived;
                EventHandler<DataReceivedEventArgs> comparedHandler;
                do
                {
                    comparedHandler = originalHandler;

                    EventHandler<DataReceivedEventArgs> newHandler =
                        (EventHandler<DataReceivedEventArgs>)
                        Delegate.Combine(comparedHandler, value);

                    originalHandler = Interlocked.CompareExchange(
                        ref dataReceived, newHandler, comparedHandler);
                }
                while (originalHandler != comparedHandler);
            }

            remove
            {
                EventHandler<DataReceivedEventArgs> originalHandler = dataReceived;
                EventHandler<DataReceivedEventArgs> comparedHandler;
                do
                {
                    comparedHandler = originalHandler;

                    EventHandler<DataReceivedEventArgs> newHandler =
                        (EventHandler<DataReceivedEventArgs>)
                        Delegate.Remove(comparedHandler, value);

                    originalHandler = Interlocked.CompareExchange(
                        ref dataReceived, newHandler, comparedHandler);
                }
                while (originalHandler != comparedHandler);
            }
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Positions are inclusive. EndPosition is the last byte to fetch and CurrentPosition is
        /// the next one, so the range is complete once CurrentPosition exceeds EndPosition. For
        /// example, 0..1023 is 1024 bytes.
        /// </summary>
        public long StartPosition { get; private set; }

        public long EndPosition { get; private set; }

        public long CurrentPosition { get; private set; }

        #endregion

        #region Public Methods and Operators

        /// <summary>
        /// Stores the request parameters in fields so Retry can restart later without them.
        /// </summary>
        public void Start(string requestUrl, string cookies, string username, string password)
        {
            requestUri = new Uri(requestUrl);

            requestCookie = cookies;

            requestUsername = username;

            requestPassword = password;

            Start();
        }

        /// <summary>
        /// Runs on a pool thread because Stop blocks until the current run ends. The restart
        /// resumes from CurrentPosition, not StartPosition.
        /// </summary>
        public void Retry()
        {
            CustomThreadPool.QueueUserWorkItem(() =>
            {
                Stop();

                Start();
            });
        }

        /// <summary>
        /// Aborting the request first lets a blocked GetResponse or Read fail. WaitOne then blocks
        /// until the worker sets downloadFinishedEvent. The null check covers calls after Dispose.
        /// </summary>
        public void Stop()
        {
            FreeAllResources();

            if (downloadFinishedEvent != null)
            {
                downloadFinishedEvent.WaitOne();
            }
        }

        /// <summary>
        /// Invariant culture keeps the text parseable by the string constructor regardless of
        /// locale.
        /// </summary>
        public override string ToString()
        {
            return string.Format(
                CultureInfo.InvariantCulture, "{0},{1},{2}", StartPosition, EndPosition, CurrentPosition);
        }

        #endregion

        #region Methods

        private void Start()
        {
            // Reset before anything else, so a Stop issued during this run waits for its end.
            downloadFinishedEvent.Reset();

            // The range is already complete: report success without sending a request.
            if (CurrentPosition > EndPosition)
            {
                Trace.TraceWarning("This task is completed!!!!");
                OnDownloadFinished(DownloadResult.Successful);
                return;
            }

            // Kept in a field so FreeAllResources can abort it from another thread. A null request
            // from the helper is reported as FailedToConnect.
            var request = webRequest = WebRequestHelper.CreateWebRequest(requestUri);

            if (request == null)
            {
                OnDownloadFinished(DownloadResult.FailedToConnect);
                return;
            }

            // Passes the remaining range, CurrentPosition through EndPosition, to the helper.
            WebRequestHelper.SetDownloadArrange(request, CurrentPosition, EndPosition);

            var httpRequest = request as HttpWebRequest;
            if (httpRequest != null)
            {
                httpRequest.KeepAlive = true;

                // A fresh cookie container is built on each start from the stored cookie header
                // string for requestUri.
                if (!string.IsNullOrEmpty(requestCookie))
                {
                    var cookieContainer = new CookieContainer();
                    cookieContainer.SetCookies(requestUri, requestCookie);
                    httpRequest.CookieContainer = cookieContainer;
                }
            }

            // Credentials are attached only when both username and password are non-empty, using
            // the Basic scheme for the request's URI.
            if (!string.IsNullOrEmpty(requestUsername) && !string.IsNullOrEmpty(requestPassword))
            {
                var credentialCache = new CredentialCache();
                credentialCache.Add(request.RequestUri, "Basic", new NetworkCredential(requestUsername, requestPassword));

                request.Credentials = credentialCache;
            }

            // GetResponse and the read loop block, so they run on a pool thread and Start returns
            // immediately.
            CustomThreadPool.QueueUserWorkItem(
                () =>
                {
                    try
                    {
                        using (WebResponse response = request.GetResponse())
                        {
                            // Rejects a null response and a ContentLength smaller than the
                            // remaining bytes. For example, Current 512 and End 1023 need at least
                            // 512; an unknown length of -1 also fails. It also rejects an HTTP
                            // resume past byte 0 that did not get 206 Partial Content.
                            if (response == null || response.ContentLength < EndPosition - CurrentPosition + 1
                                || (CurrentPosition > 0 && response is HttpWebResponse && ((HttpWebResponse)response).StatusCode != HttpStatusCode.PartialContent))
                            {
                                OnDownloadFinished(DownloadResult.FailedToConnect);
                                return;
                            }

                            using (Stream responseStream = response.GetResponseStream())
                            {
                                Download(responseStream);
                            }
                        }
                    }
                    catch (Exception error)
                    {
                        // Recognized IO and web errors become a Canceled or FailedToConnect
                        // result. Any other exception first sets the wait handle so Stop cannot
                        // hang, then is rethrown on the pool thread.
                        if (error.IsIORelatedException() || error.IsWebRequestRelatedException())
                        {
                            Trace.TraceError(error.Message);

                            var webException = error as WebException;
                            // Aborting a WebRequest yields RequestCanceled, so a download ended by
                            // Stop or Retry reports Canceled rather than a connection failure.
                            if (webException != null && webException.Status == WebExceptionStatus.RequestCanceled)
                            {
                                OnDownloadFinished(DownloadResult.Canceled);
                            }
                            else
                            {
                                OnDownloadFinished(DownloadResult.FailedToConnect);
                            }
                        }
                        else
                        {
                            downloadFinishedEvent.Set();
                            throw;
                        }
                    }
                });
        }

        /// <summary>
        /// Reads until CurrentPosition passes EndPosition, advancing it by each reported chunk.
        /// </summary>
        private void Download(Stream responseStream)
        {
            while (CurrentPosition <= EndPosition)
            {
                int bytesRead = responseStream.Read(readBuffer, 0, readBuffer.Length);
                // The stream ending before the range is filled counts as FailedToConnect.
                if (bytesRead <= 0)
                {
                    OnDownloadFinished(DownloadResult.FailedToConnect);
                    return;
                }

                // Clamps the chunk so bytes past EndPosition are never reported. For example, End
                // 1023, Current 1000 and 4096 bytes read gives 24. The result never exceeds
                // bytesRead, so the cast fits in an int.
                int readLength =
                    (int)
                    Math.Min(bytesRead, EndPosition - CurrentPosition + 1);

                if (readLength > 0)
                {
                    // The offset of Data[0] is captured before CurrentPosition advances.
                    long changedPosition = CurrentPosition;
                    CurrentPosition += readLength;

                    OnDataReceived(new DataReceivedEventArgs(readBuffer, readLength, changedPosition));
                }
            }

            OnDownloadFinished(DownloadResult.Successful);
        }

        private void OnDownloadFinished(DownloadResult result)
        {
            // Drops and aborts the request so a later Stop finds nothing left to abort.
            FreeAllResources();

            // Set before handlers run, so a handler that calls Stop or Retry does not wait on its
            // own run.
            downloadFinishedEvent.Set();

            // The delegate is copied locally so a concurrent unsubscribe cannot null it between
            // the check and the call.
            var handler = downloadFinished;
            if (handler != null)
            {
                handler(this, new DownloadFinishedEventArgs(result));
            }
        }

        private void OnDataReceived(DataReceivedEventArgs e)
        {
            var handler = dataReceived;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        private void FreeAllResources()
        {
            // Exchange hands the request to only one caller, so Stop and OnDownloadFinished racing
            // on separate threads abort it at most once through this path.
            var localWebRequest = Interlocked.Exchange(ref webRequest, null);

            if (localWebRequest != null)
            {
                WebRequestHelper.AbortRequest(localWebRequest);
                localWebRequest = null;
            }
        }

        #endregion

        #region IDisposable Members

        /// <summary>
        /// Calls Dispose(false), which takes no action.
        /// </summary>
        ~DownloadData()
        {
            Dispose(false);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Managed cleanup only. Stop waits for any running worker before the handle is disposed.
        /// The using statement captures the handle before the field is nulled, so the original
        /// handle is still disposed.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                Stop();

                using (downloadFinishedEvent)
                {
                    downloadFinishedEvent = null;
                }
            }
        }

        #endregion
    }
}
