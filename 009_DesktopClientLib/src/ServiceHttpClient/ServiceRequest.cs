/*
 * Builds one HTTP call to the phone's service and reports its progress to an optional listener.
 * Headers and named bodies are only collected until Send runs. Send applies the headers, writes
 * every body as one multipart/form-data request, then waits for the answer. It notifies the
 * listener three times: Loading before the body is written, Loaded with progress 1 once it is
 * written, and again after the answer is attached. An HTTP error answer counts as an answer, so
 * the owning ServiceClient is marked active for it as well.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Xml.Serialization;

namespace DesktopClientLib.ServiceHttpClient
{
    /// <summary>
    /// One HTTP call to the phone. Bodies go as multipart/form-data, one part per AddRequestBody
    /// name: a stream as raw bytes, any other value as its XmlSerializer text.
    /// </summary>
    public class ServiceRequest
    {
        private readonly ServiceClient client;
        private readonly Uri uri;
        /// <summary>
        /// Kept in the order added; when a name repeats, the last value added is the one sent.
        /// </summary>
        private readonly List<KeyValuePair<string, string>> headers = new List<KeyValuePair<string, string>>();
        /// <summary>
        /// Each value is either the caller's Stream or a byte[] of serialized XML; Send tells the
        /// two apart by type.
        /// </summary>
        private readonly List<KeyValuePair<string, object>> bodies = new List<KeyValuePair<string, object>>();

        internal ServiceRequest(ServiceClient client, Uri uri)
        {
            this.client = client;
            this.uri = uri;
        }

        public void AddRequestHeader(string name, string value)
        {
            headers.Add(new KeyValuePair<string, string>(name, value));
        }

        /// <summary>
        /// The stream is read only when the request is sent, so it must stay open until then.
        /// </summary>
        public void AddRequestBody(string name, Stream body)
        {
            bodies.Add(new KeyValuePair<string, object>(name, body));
        }

        public void AddRequestBody<T>(string name, T body)
        {
            // A FileStream passed here binds to this generic overload, not the Stream one, so
            // streams are caught and stored unserialized; the cast goes through object because T
            // cannot be cast to Stream directly.
            if (body is Stream)
            {
                AddRequestBody(name, (Stream)(object)body);
                return;
            }
            // Serialized as UTF-8 bytes with a matching XML declaration.
            MemoryStream xml = new MemoryStream();
            new XmlSerializer(typeof(T)).Serialize(xml, body);
            // The XML is captured now, so later changes to the body object are not sent.
            bodies.Add(new KeyValuePair<string, object>(name, xml.ToArray()));
        }

        /// <summary>
        /// An answer of any status is returned (check it with EnsureResponseIsSuccessful); a
        /// network failure with no answer is thrown as WebException.
        /// </summary>
        public ServiceResponse Send(string method, OnReadyStateChangeListener listener)
        {
            ServiceResponse response = new ServiceResponse();
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(uri);
            request.Method = method;
            string contentType = "application/octet-stream";
            foreach (KeyValuePair<string, string> header in headers)
            {
                // HttpWebRequest does not accept Host through its Headers collection. A
                // content-type value is used only as the type of stream parts; the request itself
                // is always sent as multipart.
                if (string.Equals(header.Key, "host", StringComparison.OrdinalIgnoreCase))
                    request.Host = header.Value;
                else if (string.Equals(header.Key, "content-type", StringComparison.OrdinalIgnoreCase))
                    contentType = header.Value;
                else
                    request.Headers[header.Key] = header.Value;
            }

            response.ResponseState = ServiceResponse.ReadyState.Loading;
            Notify(listener, response);

            if (bodies.Count > 0)
            {
                // The GUID makes it unlikely that the boundary text occurs inside a part.
                string boundary = "----ServiceRequest" + Guid.NewGuid().ToString("N");
                request.ContentType = "multipart/form-data; boundary=" + boundary;
                using (Stream output = request.GetRequestStream())
                {
                    foreach (KeyValuePair<string, object> body in bodies)
                    {
                        Stream stream = body.Value as Stream;
                        // For a stream named "file" this writes a form-data part named "file" with
                        // filename "file"; for serialized XML it writes no filename and a text/xml
                        // type.
                        string partHeader = "--" + boundary + "\r\nContent-Disposition: form-data; name=\"" + body.Key + "\""
                            + (stream != null ? "; filename=\"" + body.Key + "\"\r\nContent-Type: " + contentType
                                              : "\r\nContent-Type: text/xml; charset=utf-8")
                            + "\r\n\r\n";
                        Write(output, partHeader);
                        if (stream != null)
                            stream.CopyTo(output);
                        else
                            output.Write((byte[])body.Value, 0, ((byte[])body.Value).Length);
                        Write(output, "\r\n");
                    }
                    Write(output, "--" + boundary + "--\r\n");
                }
            }
            else if (method == "POST" || method == "PUT")
            {
                // With no body, POST and PUT still state an empty body explicitly.
                request.ContentLength = 0;
            }

            response.ResponseState = ServiceResponse.ReadyState.Loaded;
            response.Progress = 1;
            Notify(listener, response);

            HttpWebResponse webResponse;
            try
            {
                webResponse = (HttpWebResponse)request.GetResponse();
            }
            catch (WebException e)
            {
                // An error status arrives as a WebException that carries the answer; only a
                // failure with no answer is rethrown.
                webResponse = e.Response as HttpWebResponse;
                if (webResponse == null)
                    throw;
            }
            // Runs for error statuses too, updating the last-active time that GetLastActiveTime
            // reads for this base URL.
            client.MarkActive();
            response.SetWebResponse(webResponse);
            // A failed answer has no Content and nobody reads its body: free the connection now.
            if (response.Content == null)
                webResponse.Close();
            Notify(listener, response);
            return response;
        }

        private static void Write(Stream output, string text)
        {
            // Framing text is UTF-8, so a non-ASCII part name is written as multi-byte UTF-8.
            byte[] bytes = Encoding.UTF8.GetBytes(text);
            output.Write(bytes, 0, bytes.Length);
        }

        private static void Notify(OnReadyStateChangeListener listener, ServiceResponse response)
        {
            if (listener != null)
                listener.OnReadyStateChanged(response);
        }
    }
}
