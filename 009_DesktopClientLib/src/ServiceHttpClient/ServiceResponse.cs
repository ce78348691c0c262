/*
 * Holds the outcome of one HTTP call. SetWebResponse copies the status code and description from
 * an HttpWebResponse, wraps its body stream as Content only for 2xx codes, and marks the state
 * Completed. Callers read the properties, may call EnsureResponseIsSuccessful, and should Dispose
 * to release the body and response.
 */
using System;
using System.Net;

namespace DesktopClientLib.ServiceHttpClient
{
    public class ServiceResponse : IDisposable
    {
        public enum ReadyState
        {
            Uninitialized = 0,
            Loading = 1,
            Loaded = 2,
            Interactive = 3,
            Completed = 4
        }

        // Fields
        protected ServiceResponseContent content;
        protected ReadyState readyState;
        protected HttpWebResponse response;
        protected short status;
        protected string statusText;
        protected float progress = 0;
        private bool isDisposed;

         // Constructors
        internal ServiceResponse() { }

        ~ServiceResponse()
        {
            this.Dispose(false);
        }

        // Methods
        protected internal void SetWebResponse(HttpWebResponse response)
        {
            // Example: a 204 creates content, while a 302 or 404 leaves Content untouched, so it
            // may be null.
            if (response.StatusCode >= HttpStatusCode.OK && response.StatusCode < HttpStatusCode.MultipleChoices)
                content = new ServiceResponseContent(response.GetResponseStream());

            this.response = response;
            // The numeric code, such as 404, fits in a short.
            status = (short)response.StatusCode;
            statusText = response.StatusDescription;
            readyState = ReadyState.Completed;
        }

        // Properties
        public ReadyState ResponseState
        {
            get { return readyState; }
            internal set { readyState = value; }
        }

        public float Progress
        {
            get { return progress; }
            internal set { progress = value; }
        }

        public ServiceResponseContent Content
        {
            get { return content; }
            internal set { content = value; }
        }

        public short Status
        {
            get { return status; }
            internal set { status = value; }
        }

        public string StatusText
        {
            get { return statusText; }
            internal set { statusText = value; }
        }

        /// <summary>
        /// Uses the same 200 to 299 range that decides whether SetWebResponse wraps the body.
        /// </summary>
        public void EnsureResponseIsSuccessful()
        {
            // Ensure the status is in the 200 (OK) range.
            if (status < 200 || status >= 300)
                throw new ServiceClientException();
        }

        #region IDisposable Members

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// From the finalizer (false) only the flag is set. From Dispose (true) the content is
        /// disposed and cleared before the response is closed.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!isDisposed)
            {
                if (disposing)
                {
                    if (content != null)
                    {
                        content.Dispose();
                        content = null;
                    }
                    if (response != null)
                    {
                        response.Close();
                    }
                }
            }

            isDisposed = true;
        }

        /// <summary>
        /// Closes the response but leaves Content and the disposed flag as they are.
        /// </summary>
        public void Close()
        {
            if (response != null)
                response.Close();
        }
        #endregion

    }
}
