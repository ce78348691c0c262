/*
 * Client for an XML-over-HTTP account service. It builds XML request bodies, sends them
 * synchronously through RestRequest, checks the envelope status and parses the reply into the
 * shared UserAccount. Most public operations follow one path: PrepareWebRequest writes the body,
 * the RestRequest constructor performs the whole exchange, CheckRestResponse turns a non-Ok status
 * into RestErrorCollection, and a ParseWebResponseFor method reads the elements it needs. Session
 * state lives in ncssCookie, which several calls replace and later calls send back as a Cookie
 * header, so the order of calls matters. Changes to UserAccount flags are announced through
 * PropertyChanged.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;
using System.Windows.Threading;
using System.Xml;
using Elnolin.Plugins.Sync.Models;

namespace Elnolin.Plugins.Sync.Service
{
    /// <summary>
    /// Holds the state of one session: the account, the last captcha text and the session cookie
    /// are instance fields read and written by every operation.
    /// </summary>
    public sealed class MyEllemexFileSystem : INotifyPropertyChanged
    {
        #region Subclasses

        /// <summary>
        /// Error kinds that ReadError derives from an error element's code and status; None stays
        /// when nothing matches and the fallback rule does not apply.
        /// </summary>
        private enum RestErrorCode
        {
            None,
            UserIsRequired,
            PasswordIsRequired,
            UserIsNotActivated,
            InvalidUserOrPassword
        }

        /// <summary>
        /// Selects the body layout in PrepareWebRequest. Only LogOn, ChangeUserDetails and Register
        /// produce a body; the other kinds yield an empty stream.
        /// </summary>
        private enum RestRequestKind
        {
            Register,
            CaptCha,
            LogOn,
            LogOff,
            RetrieveUser,
            RetrieveStatisticInformation,
            ChangeUserDetails
        }

        /// <summary>
        /// Outcome read from the status element of an XML reply. Unknown is the default, and it
        /// stays when the request fails or the reply carries no recognised status, which
        /// CheckRestResponse treats as a failure.
        /// </summary>
        private enum RestStatus
        {
            Unknown,
            Ok,
            Failed,
            Error
        }

        #endregion

        #region Constants

        /// <summary>
        /// Passed to RestRequest, but the URL it builds uses only the configured address and the
        /// relative path, not this host or the rest segment.
        /// </summary>
        private const string MyEllemexServer = "stage.service.example";
        private const string MyEllemexServerRest = "rest";

        private const string HttpMethodGet = "GET";
        private const string HttpMethodPut = "PUT";
        private const string HttpMethodPost = "POST";

        /// <summary>
        /// Relative paths appended to the configured base address to form each request URL.
        /// </summary>
        private const string RestServiceUser = "/user";
        private const string RestServiceUserLogin = "/user/login";
        private const string RestServiceUserLogout = "/user/logout";
        private const string RestServiceUserRegister = "/user/register";
        private const string RestServiceCaptcha = "/captcha";
        private const string RestServiceStatus = "/userfs/status";

        /// <summary>
        /// Sent as the User-Agent header on every request.
        /// </summary>
        private const string AppUserAgent = "Ellemex Torritix MSync v1.0.0.1";

        #endregion

        #region Fields

        /// <summary>
        /// Shared target of every parse method; responses overwrite its fields in place rather than
        /// creating a new account.
        /// </summary>
        private UserAccount userAccount = new UserAccount();
        /// <summary>
        /// Last captcha text parsed from a captcha reply. It keeps its old value when a later reply
        /// has no captcha element.
        /// </summary>
        private string captcha;
        /// <summary>
        /// Session cookie carried between calls. Depending on the path that set it, it holds a raw
        /// Set-Cookie value, a session_id value or an "NCSS=" prefixed string, and callers add or
        /// omit the prefix to match.
        /// </summary>
        private string ncssCookie;

        #endregion

        #region Properties

        /// <summary>
        /// Replacing the account swaps the object that all later parses write into.
        /// </summary>
        public UserAccount UserAccount
        {
            get { return userAccount; }
            set { userAccount = value; }
        }

        #endregion

        #region Subclasses

        /// <summary>
        /// One entry from the errors element of a reply; Message and Field are empty strings when
        /// the reply omits them.
        /// </summary>
        private sealed class RestError
        {
            #region Constructors

            public RestError(RestErrorCode code, string message, string field)
            {
                Code = code;
                Message = message;
                Field = field;
            }

            #endregion

            #region Properties

            public RestErrorCode Code { get; private set; }
            public string Message { get; private set; }
            public string Field { get; private set; }

            #endregion
        }

        /// <summary>
        /// Performs one complete HTTP exchange from inside its public constructor and then exposes
        /// the buffered reply, the last cookie and the parsed status. The IAsyncResult members
        /// report a finished, synchronous operation. Dispose releases the buffered reply, so
        /// callers read ResponseStream inside a using block.
        /// </summary>
        private sealed class RestRequest : IAsyncResult, IDisposable
        {
            #region Constants

            /// <summary>
            /// Chunk size for CopyStream; any positive size gives the same result and only changes
            /// the number of read and write calls.
            /// </summary>
            private const int BufferSize = 1024;

            private const string RestHeaderSetCookie = "Set-Cookie";
            private const string RestHeaderCookie = "Cookie";

            /// <summary>
            /// Compared case-insensitively against the text of a status element.
            /// </summary>
            private const string RestStatusOk = "OK";
            private const string RestStatusFailed = "failed";
            private const string RestStatusError = "error";

            private const string RestHeaderUserAgent = "User-Agent";

            /// <summary>
            /// Service error codes mapped to RestErrorCode values in ReadError; any other code
            /// leaves the mapping to the fallback rule there.
            /// </summary>
            private const string RestErrorCodeUserIsRequired = "login:1";
            private const string RestErrorCodePasswordIsRequired = "login:2";
            private const string RestErrorCodeUserIsNotActivated = "login:3";

            private const string HttpContentApplicationXml = "application/xml";
            private const string HttpContentTextXml = "text/xml";
            /// <summary>
            /// Applied to HttpWebRequest.Timeout, so a reply that takes longer than 60 seconds
            /// raises a WebException that BeginRequest logs.
            /// </summary>
            private const int HttpTimeOutInMilliseconds = 60000;

            #endregion

            #region Properties

            private HttpWebRequest HttpRequest { get; set; }

            [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
            private AsyncCallback UserCallback { get; set; }

            [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
            private Dispatcher Dispatcher { get; set; }

            /// <summary>
            /// MemoryStream holding the whole reply body, rewound to position 0 so parse methods
            /// can read it from the start.
            /// </summary>
            internal Stream ResponseStream { get; private set; }

            /// <summary>
            /// Value of the last Set-Cookie header in the reply. It is null when the reply sets no
            /// cookie or the request failed.
            /// </summary>
            internal string NCSSCookie { get; private set; }

            [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
            internal object[] ExtraData { get; private set; }

            [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
            internal bool IsSucceeded { get; private set; }

            [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
            public object AsyncState { get; private set; }

            [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
            public WaitHandle AsyncWaitHandle { get; private set; }

            /// <summary>
            /// Both flags are set in BeginRequest's finally block, so after construction they are
            /// true even when the exchange failed; IsSucceeded and Status carry the outcome.
            /// </summary>
            public bool CompletedSynchronously { get; private set; }

            public bool IsCompleted { get; private set; }

            /// <summary>
            /// Left at Unknown if the exchange throws, set to Ok for non-XML or empty replies,
            /// otherwise set by ReadStatus.
            /// </summary>
            internal RestStatus Status { get; set; }

            /// <summary>
            /// Null unless the reply contained an errors element; ReadErrors creates the list, and
            /// it may be empty.
            /// </summary>
            internal IList<RestError> Errors { get; set; }

            #endregion

            #region Constructors

            /// <summary>
            /// The exchange runs here: the private constructor creates the HttpWebRequest, then
            /// BeginRequest sends the body, reads the reply and sets the status. Passing true means
            /// no dispatcher callback is queued. The requestStream is disposed by BeginRequest once
            /// its content has been sent.
            /// </summary>
            internal RestRequest(string htttMothod, string mainServer, string subServer, string relativeUri, Stream requestStream, string ncssCookie, params object[] extraData) : this(htttMothod, mainServer, subServer, relativeUri)
            {
                ExtraData = extraData;
                ResponseStream = new MemoryStream();
                BeginRequest(requestStream, ncssCookie, true);
            }

            /// <summary>
            /// The URL is the configured base address with trailing slashes removed plus
            /// relativeUri; for example a setting ending in "/" joined with "/user/login" gives a
            /// single slash between them. mainServer and subServer take no part.
            /// </summary>
            private RestRequest(string htttMothod, string mainServer, string subServer, string relativeUri)
            {
                // The service's base address is a setting (Settings.MyEllemexRestAddress).
                var url = new Uri(Properties.Settings.Default.MyEllemexRestAddress.TrimEnd('/') + relativeUri);
                // The cast yields null for a non-HTTP scheme; the properties are then left unset
                // and the first use in BeginRequest throws.
                HttpRequest = WebRequest.Create(url) as HttpWebRequest;
                if (HttpRequest != null)
                {
                    HttpRequest.Method = htttMothod;
                    HttpRequest.Timeout = HttpTimeOutInMilliseconds;
                }
            }
            #endregion

            #region Private methods

            /// <summary>
            /// Copies from the source's current position until Read returns 0. The destination
            /// position is left at the end, so callers rewind it before reading.
            /// </summary>
            private static void CopyStream(Stream source, Stream destination)
            {
                var buffer = new byte[BufferSize];
                int numRead;

                while ((numRead = source.Read(buffer, 0, buffer.Length)) > 0)
                {
                    destination.Write(buffer, 0, numRead);
                }
            }

            /// <summary>
            /// Sends the body, buffers the reply, captures the cookie and derives Status.
            /// WebException and NotSupportedException are logged and turned into IsSucceeded false
            /// with Status still Unknown; any other exception propagates to the constructor's
            /// caller. In every case the finally block marks the operation completed.
            /// </summary>
            private void BeginRequest(Stream requestStream, string ncssCookie, bool isSynchronized)
            {
                try
                {
                    // An empty or null cookie sends no Cookie header at all.
                    if (!string.IsNullOrEmpty(ncssCookie))
                        HttpRequest.Headers.Add(RestHeaderCookie, ncssCookie);
                    HttpRequest.UserAgent = AppUserAgent;
                    // An empty MemoryStream from PrepareWebRequest or a null stream both take the
                    // else branch and send a zero-length body.
                    if (requestStream != null && requestStream.Length > 0)
                    {
                        HttpRequest.ContentType = HttpContentApplicationXml;
                        // Both streams are disposed at the end of this block, so the caller's
                        // stream cannot be reused after the request.
                        using (var requestBodyStream = HttpRequest.GetRequestStream())
                        using (requestStream)
                        {
                            // PrepareWebRequest leaves its stream positioned after the written
                            // XML, so it is rewound before copying or nothing would be sent.
                            requestStream.Seek(0, SeekOrigin.Begin);
                            CopyStream(requestStream, requestBodyStream);
                        }
                    }
                    else
                    {
                        // A bodiless POST still needs an explicit Content-Length of zero for the
                        // request to be sent.
                        HttpRequest.ContentLength = 0;
                    }

                    // Sends the request and blocks until headers arrive; HTTP error statuses
                    // surface here as a WebException.
                    var response = HttpRequest.GetResponse();
                    using (var responseStream = response.GetResponseStream())
                    {
                        CopyStream(responseStream, ResponseStream);
                        ResponseStream.Seek(0, SeekOrigin.Begin);
                    }

                    // When several Set-Cookie values are present, only the last is kept; for
                    // example, with two headers index Length-1 = 1 is taken.
                    var headerValues = response.Headers.GetValues(RestHeaderSetCookie);
                    if ((headerValues != null) && (headerValues.Length > 0))
                    {
                        NCSSCookie = headerValues[headerValues.Length - 1];
                    }

                    // Only replies whose content type contains text/xml and whose body is
                    // non-empty are checked for a status element; an application/xml or empty
                    // reply is treated as Ok without inspection.
                    if (response.ContentType.IndexOf(HttpContentTextXml, StringComparison.OrdinalIgnoreCase) >= 0 && ResponseStream.Length > 0)
                    {
                        var reader = new XmlTextReader(ResponseStream);
                        // A null resolver means external entities and DTDs are not fetched while
                        // reading the reply.
                        reader.XmlResolver = null;
                        ReadStatus(reader);
                        // ReadStatus consumed the stream, and the parse methods read it again from
                        // the start, so it is rewound here.
                        ResponseStream.Seek(0, SeekOrigin.Begin);
                    }
                    else
                    {
                        Status = RestStatus.Ok;
                    }

                    IsSucceeded = true;
                }
                catch (Exception e)
                {
                    IsSucceeded = false;
                    // Only network and unsupported-operation failures are absorbed; parsing errors
                    // from ReadStatus, such as XmlException, are rethrown.
                    if ((e is WebException) || (e is NotSupportedException))
                    {
                        System.Diagnostics.Trace.TraceError(e.Message);
                    }
                    else
                    {
                        throw;
                    }
                }
                finally
                {
                    // Reached on both success and failure, so IsCompleted alone does not tell the
                    // two apart.
                    IsCompleted = true;
                    CompletedSynchronously = true;

                    // Never taken for requests built through the public constructor, which passes
                    // true.
                    if (!isSynchronized)
                    {
                        Dispatcher.BeginInvoke(
                            new Action(() =>
                            {
                                if (UserCallback != null)
                                {
                                    UserCallback(this);
                                }
                            }));
                    }
                }
            }

            /// <summary>
            /// Walks the reply looking only at top-level children of the root element. Non-empty
            /// elements other than response, status and errors are skipped whole through
            /// ReadSubtree, so a status nested inside data is never seen. A status text outside ok,
            /// failed and error leaves Status unchanged.
            /// </summary>
            private void ReadStatus(XmlReader reader)
            {
                while (reader.Read())
                {
                    if (reader.NodeType == XmlNodeType.Element)
                    {
                        // Empty elements such as <status/> are ignored, so they cannot change
                        // Status.
                        if (!reader.IsEmptyElement)
                        {
                            switch (reader.Name)
                            {
                                case "response":
                                    break;

                                case "status":
                                    // Moves onto the element's text node so ReadContentAsString
                                    // returns the status text.
                                    reader.Read();
                                    var status = reader.ReadContentAsString();
                                    if (status.Equals(RestStatusOk, StringComparison.OrdinalIgnoreCase))
                                    {
                                        Status = RestStatus.Ok;
                                    }
                                    else
                                    {
                                        if (status.Equals(RestStatusFailed, StringComparison.OrdinalIgnoreCase))
                                        {
                                            Status = RestStatus.Failed;
                                        }
                                        else
                                        {
                                            if (status.Equals(RestStatusError, StringComparison.OrdinalIgnoreCase))
                                            {
                                                Status = RestStatus.Error;
                                            }
                                        }
                                    }
                                    break;

                                // The subtree reader starts on the errors element itself, which is
                                // why ReadErrors has a pass-through case for that name.
                                case "errors":
                                    using (var subReader = reader.ReadSubtree())
                                    {
                                        ReadErrors(subReader);
                                    }
                                    break;

                                // Reading a subtree to its end and disposing it leaves the main
                                // reader on the closing tag of the skipped element, so the outer
                                // loop resumes after it.
                                default:
                                    using (var subReader = reader.ReadSubtree())
                                    {
                                        while (subReader.Read())
                                        {
                                        }
                                    }
                                    break;
                            }
                        }
                    }
                }
            }

            /// <summary>
            /// Builds Errors from each non-empty error child, replacing any earlier list. Other
            /// children are skipped whole.
            /// </summary>
            private void ReadErrors(XmlReader reader)
            {
                // Created before reading, so an errors element with no error children still leaves
                // an empty, non-null list.
                Errors = new List<RestError>();

                while (reader.Read())
                {
                    if (reader.NodeType == XmlNodeType.Element)
                    {
                        if (!reader.IsEmptyElement)
                        {
                            switch (reader.Name)
                            {
                                // The first element the subtree reader returns is errors itself;
                                // breaking lets the loop descend into its children.
                                case "errors":
                                    break;

                                // The constant's value doubles as the element name of each error
                                // entry.
                                case RestStatusError:
                                    using (var subReader = reader.ReadSubtree())
                                    {
                                        ReadError(subReader);
                                    }
                                    break;

                                default:
                                    using (var subReader = reader.ReadSubtree())
                                    {
                                        while (subReader.Read())
                                        {
                                        }
                                    }
                                    break;
                            }
                        }
                    }
                }
            }

            /// <summary>
            /// Reads one error entry and appends a RestError. Known codes map directly. When
            /// neither an ok status nor a known code is present, the entry becomes
            /// InvalidUserOrPassword. For example,
            /// &lt;error&gt;&lt;status&gt;failed&lt;/status&gt;&lt;code&gt;x:9&lt;/code&gt;&lt;/error&gt;
            /// keeps both flags true and gives InvalidUserOrPassword, while code login:2 gives
            /// PasswordIsRequired whatever the status.
            /// </summary>
            private void ReadError(XmlReader reader)
            {
                var errorCode = RestErrorCode.None;
                var message = string.Empty;
                var field = string.Empty;
                // The first flag stays true unless the entry's status is ok; the second stays true
                // unless the code is one of the three known ones.
                var invalidUserOrPasswordFlag = true;
                var invalidUserOrPasswordFlag1 = true;

                while (reader.Read())
                {
                    if (reader.NodeType == XmlNodeType.Element)
                    {
                        if (!reader.IsEmptyElement)
                        {
                            switch (reader.Name)
                            {
                                case RestStatusError:
                                    break;

                                // A status other than failed or ok leaves the first flag as it
                                // was, which is true from initialisation.
                                case "status":
                                    reader.Read();
                                    var status = reader.ReadContentAsString();
                                    if (status.Equals(RestStatusFailed, StringComparison.OrdinalIgnoreCase))
                                    {
                                        invalidUserOrPasswordFlag = true;
                                    }
                                    else if (status.Equals(RestStatusOk, StringComparison.OrdinalIgnoreCase))
                                    {
                                        invalidUserOrPasswordFlag = false;
                                    }
                                    break;

                                // Codes are matched case-insensitively; an unmatched code leaves
                                // errorCode unchanged and the second flag true.
                                case "code":
                                    reader.Read();
                                    var code = reader.ReadContentAsString();
                                    if (code.Equals(RestErrorCodeUserIsRequired, StringComparison.OrdinalIgnoreCase))
                                    {
                                        invalidUserOrPasswordFlag1 = false;
                                        errorCode = RestErrorCode.UserIsRequired;
                                    }
                                    else if (code.Equals(RestErrorCodePasswordIsRequired, StringComparison.OrdinalIgnoreCase))
                                    {
                                        invalidUserOrPasswordFlag1 = false;
                                        errorCode = RestErrorCode.PasswordIsRequired;
                                    }
                                    else if (code.Equals(RestErrorCodeUserIsNotActivated,
                                                         StringComparison.OrdinalIgnoreCase))
                                    {
                                        invalidUserOrPasswordFlag1 = false;
                                        errorCode = RestErrorCode.UserIsNotActivated;
                                    }
                                    break;

                                case "message":
                                    reader.Read();
                                    message = reader.ReadContentAsString();
                                    break;

                                case "field":
                                    reader.Read();
                                    field = reader.ReadContentAsString();
                                    break;

                                default:
                                    using (var subReader = reader.ReadSubtree())
                                    {
                                        while (subReader.Read())
                                        {
                                        }
                                    }
                                    break;
                            }
                        }
                    }
                }

                // Both flags must still be true, meaning no ok status and no known code, before
                // the fallback code is applied.
                if (invalidUserOrPasswordFlag)
                {
                    if (invalidUserOrPasswordFlag1)
                    {
                        errorCode = RestErrorCode.InvalidUserOrPassword;
                    }
                }

                // Appends to the list ReadErrors created, so this must run inside ReadErrors.
                Errors.Add(new RestError(errorCode, message, field));
            }

            #endregion

            /// <summary>
            /// Closes the buffered reply and clears the reference, so ResponseStream must not be
            /// read after the using block ends.
            /// </summary>
            public void Dispose()
            {
                ResponseStream.Close();
                ResponseStream = null;
            }
        }

        #endregion

        #region Events

        /// <summary>
        /// Raised with names of UserAccount flags such as IsLogOn, with this service as the sender.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        #endregion

        #region Private methods

        /// <summary>
        /// Returns true only when the request finished with Status Ok. Otherwise it rebuilds
        /// RestErrorCollection from the reply's errors, clears IsLogOn on a UserIsRequired error,
        /// and returns false. A failed connection has no Errors, so the collection is replaced with
        /// an empty one.
        /// </summary>
        private bool CheckRestResponse(RestRequest restRequest)
        {
            // IsCompleted is set on every path through BeginRequest, so in practice the status
            // decides the result.
            if (!restRequest.IsCompleted || (restRequest.Status != RestStatus.Ok))
            {
                var errors = new NameValueCollection();
                if (restRequest.Errors != null)
                {
                    // Only the first error's message is traced; all of them go into the
                    // collection.
                    System.Diagnostics.Trace.TraceInformation(restRequest.Errors[0].Message);
                    foreach (var error in restRequest.Errors)
                    {
                        // The collection allows repeated keys, so with two errors each of Code,
                        // Message and Field holds two values in order.
                        errors.Add("Code", error.Code.ToString());
                        errors.Add("Message", error.Message);
                        errors.Add("Field", error.Field);
                        // A UserIsRequired code means the service no longer sees a logged-on user,
                        // so the local flag is cleared and listeners are told.
                        if (error.Code == RestErrorCode.UserIsRequired)
                        {
                            UserAccount.IsLogOn = false;
                            ReportPropertyChanged("IsLogOn");
                        }
                    }
                }
                // Set on failure only; a successful call leaves the previous collection in place.
                RestErrorCollection = errors;
                return false;
            }
            return true;
        }

        /// <summary>
        /// Raises one event per name, in the order given; nothing is raised when no handler is
        /// attached.
        /// </summary>
        private void ReportPropertyChanged(params string[] propertieNames)
        {
            var handler = PropertyChanged;
            if (handler != null)
            {
                foreach (var name in propertieNames)
                {
                    handler(this, new PropertyChangedEventArgs(name));
                }
            }
        }

        /// <summary>
        /// Writes the XML body for the given kind into a new MemoryStream. The stream is flushed
        /// but not closed, because closing the writer would close the stream BeginRequest later
        /// reads. Kinds other than LogOn, ChangeUserDetails and Register return an empty stream
        /// without touching account, which is why callers may pass null for those.
        /// </summary>
        private static Stream PrepareWebRequest(Enum restRequestKind, UserAccount account, string captCha)
        {
            var memoryStream = new MemoryStream();
            // The Enum parameter is compared by boxed value, so only the RestRequestKind members
            // match.
            if (restRequestKind.Equals(RestRequestKind.LogOn))
            {
                var writer = new XmlTextWriter(memoryStream, Encoding.UTF8);
                writer.WriteStartDocument();
                writer.WriteStartElement("request");
                writer.WriteStartElement("data");
                writer.WriteElementString("nickname", account.UserName);
                writer.WriteElementString("password", account.Password);
                writer.WriteEndElement();
                writer.WriteEndElement();
                // The stream stays positioned at the end; BeginRequest rewinds it before sending.
                writer.Flush();
            }
            else if (restRequestKind.Equals(RestRequestKind.ChangeUserDetails))
            {
                var writer = new XmlTextWriter(memoryStream, Encoding.UTF8);
                writer.WriteStartDocument();
                writer.WriteStartElement("request");
                writer.WriteStartElement("data");
                writer.WriteElementString("forename", account.FirstName);
                writer.WriteElementString("surname", account.LastName);
                writer.WriteElementString("lang", account.Language);
                writer.WriteEndElement();
                writer.WriteEndElement();
                writer.Flush();
            }
            else if (restRequestKind.Equals(RestRequestKind.Register))
            {
                var writer = new XmlTextWriter(memoryStream, Encoding.UTF8);
                writer.WriteStartDocument();
                writer.WriteStartElement("request");
                writer.WriteStartElement("data");
                writer.WriteElementString("nickname", account.UserName);
                writer.WriteElementString("email", account.Email);
                writer.WriteElementString("country", account.Country);
                writer.WriteElementString("passwordnew", account.Password);
                writer.WriteElementString("captcha", captCha);
                writer.WriteElementString("lang", account.Language);
                writer.WriteElementString("forename", account.FirstName);
                writer.WriteElementString("surname", account.LastName);
                writer.WriteEndElement();
                writer.WriteEndElement();
                writer.Flush();
            }
            // A stream of length 0 tells BeginRequest to send no body.
            return memoryStream;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Error details from the most recent failed call, keyed Code, Message and Field; null
        /// until the first failure.
        /// </summary>
        public NameValueCollection RestErrorCollection { get; private set; }

        #endregion

        #region Public methods

        /// <summary>
        /// Stores the credentials on UserAccount, posts them, and on success takes the reply's
        /// cookie and parses the account fields and authenticated flag. Returns
        /// UserAccount.IsLogOn, which stays at its previous value if the reply has no non-empty
        /// authenticated element or parsing fails with a caught exception.
        /// </summary>
        public bool LogOn(string nickname, string password)
        {
            UserAccount.UserName = nickname;
            UserAccount.Password = password;
            var requestStream = PrepareWebRequest(RestRequestKind.LogOn, UserAccount, "");
            // Sends the current ncssCookie as it stands, which after RetrieveCaptCha is already in
            // "NCSS=" form.
            using (var request = new RestRequest(HttpMethodPost, MyEllemexServer, MyEllemexServerRest, RestServiceUserLogin,
                                                 requestStream, ncssCookie))
            {
                if (!CheckRestResponse(request))
                {
                    return false;
                }
                // Taken before parsing, so a session_id element in the reply overrides the
                // Set-Cookie value.
                ncssCookie = request.NCSSCookie;
                try
                {
                    // XML, cast and format errors are traced and the method falls through to the
                    // current IsLogOn; other exceptions propagate.
                    ParseWebResponseForLoggingStatus(request.ResponseStream);
                }
                catch (Exception e)
                {
                    if ((e is XmlException) || (e is InvalidCastException) || (e is FormatException))
                    {
                        System.Diagnostics.Trace.TraceError(e.Message);
                    }
                    else
                    {
                        throw;
                    }
                }

                // The request is disposed when this return leaves the using block.
                return UserAccount.IsLogOn;
            }
        }

        /// <summary>
        /// Sends the registration data from the given account with the caller's cookie, not the
        /// stored one. The outcome is written to this instance's UserAccount, not to account, and
        /// IsRegisterSuccessfully is returned. A null account returns false without any request.
        /// </summary>
        public bool Register(UserAccount account, string captCha, string cookie)
        {
            if (account != null)
            {
                var requestStream = PrepareWebRequest(RestRequestKind.Register, account, captCha);
                using (var request = new RestRequest(HttpMethodPut, MyEllemexServer, MyEllemexServerRest,
                                                     RestServiceUserRegister, requestStream, cookie))
                {
                    if (!CheckRestResponse(request))
                    {
                        return false;
                    }
                    // Replaces the session cookie with the raw Set-Cookie value, possibly null
                    // when the reply sets none.
                    ncssCookie = request.NCSSCookie;
                    try
                    {
                        ParseWebResponseForRegisteringStatus(request.ResponseStream);
                    }
                    catch (Exception e)
                    {
                        if ((e is XmlException) || (e is InvalidCastException) || (e is FormatException))
                        {
                            System.Diagnostics.Trace.TraceError(e.Message);
                        }
                        else
                        {
                            throw;
                        }
                    }

                    // Holds its earlier value when the reply carries no non-empty status element.
                    return UserAccount.IsRegisterSuccessfully;
                }
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Posts name and language changes using the stored session, and returns whether the
        /// reply's authenticated element reported true. A null account returns false without a
        /// request.
        /// </summary>
        public bool ChangeUserDetail(UserAccount account)
        {
            if (account != null)
            {
                var requestStream = PrepareWebRequest(RestRequestKind.ChangeUserDetails, account, "");
                // The stored cookie is prefixed with "NCSS=" here. If ncssCookie already carries
                // the prefix, as after RetrieveCaptCha, it appears twice; if ncssCookie is null
                // the header is just "NCSS=".
                using (var request = new RestRequest(HttpMethodPost, MyEllemexServer, MyEllemexServerRest, RestServiceUser,
                                                     requestStream, "NCSS=" + ncssCookie))
                {
                    if (!CheckRestResponse(request))
                    {
                        return false;
                    }
                    ncssCookie = request.NCSSCookie;
                    try
                    {
                        ParseWebResponseForChangeUserDetailStatus(request.ResponseStream);
                    }
                    catch (Exception e)
                    {
                        if ((e is XmlException) || (e is InvalidCastException) || (e is FormatException))
                        {
                            System.Diagnostics.Trace.TraceError(e.Message);
                        }
                        else
                        {
                            throw;
                        }
                    }

                    // Stays at its earlier value if the reply lacks a non-empty authenticated
                    // element.
                    return UserAccount.IsChangeUserDetailSuccessfully;
                }
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Fetches the user's profile with the stored session and parses it into the shared
        /// UserAccount, returning that same object. It returns null only when parsing throws a
        /// caught exception.
        /// </summary>
        public UserAccount RetrieveUser()
        {
            UserAccount userAccountfromWeb = null;
            // RetrieveUser has no body layout, so the null account is never dereferenced and the
            // stream comes back empty.
            var requestStream = PrepareWebRequest(RestRequestKind.RetrieveUser, userAccountfromWeb, "");
            using (var request = new RestRequest(HttpMethodGet, MyEllemexServer, MyEllemexServerRest, RestServiceUser,
                                                 requestStream, "NCSS=" + ncssCookie))
            {
                // The result is ignored; parsing runs whatever the status was, while
                // RestErrorCollection still records any errors.
                CheckRestResponse(request);
                try
                {
                    userAccountfromWeb = ParseWebResponseForGettingUser(request.ResponseStream);
                }
                catch (Exception e)
                {
                    if ((e is XmlException) || (e is InvalidCastException) || (e is FormatException))
                    {
                        System.Diagnostics.Trace.TraceError(e.Message);
                    }
                    else
                    {
                        throw;
                    }
                }
                // Same instance as the UserAccount property on success, so callers that change it
                // change the service's state.
                return userAccountfromWeb;
            }
        }

        /// <summary>
        /// Fetches captcha text and derives the session cookie from it. The text after the first
        /// "NCSS=" becomes the new cookie, and the whole text is returned.
        /// </summary>
        public string RetrieveCaptCha()
        {
            var captchaZip = "";
            var requestStream = PrepareWebRequest(RestRequestKind.CaptCha, null, "");
            using (var request = new RestRequest(HttpMethodGet, MyEllemexServer, MyEllemexServerRest, RestServiceCaptcha,
                                                 requestStream, ncssCookie))
            {
                // A failed check does not stop the method; parsing still runs and its result
                // replaces this empty value.
                if (!CheckRestResponse(request))
                {
                    captchaZip = "";
                }
                // Cleared first so that a parse failure leaves no cookie from an earlier session.
                ncssCookie = string.Empty;
                try
                {
                    captchaZip = ParseWebResponseForGettingCaptcha(request.ResponseStream);
                    // Takes everything after the first "NCSS=". For "abcNCSS=xyz" (length 11,
                    // index 3) the start is 3+5=8 and the length (11-5)-3=3, giving "xyz" and the
                    // cookie "NCSS=xyz". Without the marker the index is -1, so start 4 and length
                    // Length-4 keep everything from the fifth character on.
                    ncssCookie = "NCSS=" + captchaZip.Substring(captchaZip.IndexOf("NCSS=", StringComparison.Ordinal) + ("NCSS=").Length, (captchaZip.Length - ("NCSS=").Length) - captchaZip.IndexOf("NCSS=",StringComparison.Ordinal));
                }
                catch (Exception e)
                {
                    if ((e is XmlException) || (e is InvalidCastException) || (e is FormatException))
                    {
                        System.Diagnostics.Trace.TraceError(e.Message);
                    }
                    else
                    {
                        throw;
                    }
                }

                return captchaZip;
            }
        }

        /// <summary>
        /// Logs out when the local flag says a user is logged on, then clears the stored identity.
        /// Returns true at once when no one is logged on. After a successful logout the flag is
        /// cleared, so the method returns false; if a caught parse exception skips the clearing,
        /// the previous flag is returned.
        /// </summary>
        public bool LogOff()
        {
            // No request is sent in this case, and ncssCookie is left unchanged.
            if (!UserAccount.IsLogOn)
            {
                return true;
            }
            using (
                var request = new RestRequest(HttpMethodPost, MyEllemexServer, MyEllemexServerRest, RestServiceUserLogout, null,
                                              ncssCookie))
            {
                if (!CheckRestResponse(request))
                {
                    return false;
                }
                // Cleared only after a successful check, so a failed logout keeps the session
                // cookie for a retry.
                ncssCookie = string.Empty;
                try
                {
                    ParseWebResponseForLoggingStatus(request.ResponseStream);
                    // Runs after the parse, so any authenticated value in the reply is overwritten
                    // with false.
                    UserAccount.IsLogOn = false;
                    UserAccount.AutoLogOn = false;
                    UserAccount.Email = "";
                    UserAccount.UserName = "";
                    UserAccount.UserId = "";
                }
                catch (Exception e)
                {
                    if ((e is XmlException) || (e is InvalidCastException) || (e is FormatException))
                    {
                        System.Diagnostics.Trace.TraceError(e.Message);
                    }
                    else
                    {
                        throw;
                    }
                }
                // The same flag that was just cleared, so a completed logout yields false here.
                return UserAccount.IsLogOn;
            }
        }

        /// <summary>
        /// Posts an empty status query with the stored session and returns true only if the reply
        /// contains a non-empty quota element. Any failed check or caught parse error returns
        /// false.
        /// </summary>
        public bool RetrieveStatisticInformation()
        {
            using (var request = new RestRequest(HttpMethodPost, MyEllemexServer, MyEllemexServerRest, RestServiceStatus, null,
                                                 "NCSS=" + ncssCookie))
            {
                if (!CheckRestResponse(request))
                {
                    return false;
                }
                try
                {
                    // The result comes straight from the quota check; the size values in the reply
                    // are not kept.
                    return ParseWebResponseForStatisticInformation(request.ResponseStream);
                }
                catch (Exception e)
                {
                    if ((e is XmlException) || (e is InvalidCastException) || (e is FormatException))
                    {
                        System.Diagnostics.Trace.TraceError(e.Message);
                        return false;
                    }
                    throw;
                }
            }
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Reads the reply and stores the text of the first level captcha element into the captcha
        /// field, then returns that field. Known wrapper elements are entered; any other non-empty
        /// element is skipped whole, so a captcha nested inside an unlisted element is not found.
        /// </summary>
        private string ParseWebResponseForGettingCaptcha(Stream responseStream)
        {
            using (var reader = new XmlTextReader(responseStream))
            {
                reader.XmlResolver = null;
                while (reader.Read())
                {
                    if ((reader.NodeType == XmlNodeType.Element) && !reader.IsEmptyElement)
                    {
                        switch (reader.Name)
                        {
                            case "response":
                                break;

                            case "data":
                                break;

                            case "quota":
                                break;

                            case "status":
                                break;

                            case "error":
                                break;

                            // Moves onto the text node so ReadContentAsString returns the captcha
                            // text; a later captcha element overwrites an earlier one.
                            case "captcha":
                                reader.Read();
                                captcha = reader.ReadContentAsString();
                                break;

                            default:
                                using (var subReader = reader.ReadSubtree())
                                {
                                    while (subReader.Read())
                                    {
                                    }
                                }
                                break;
                        }
                    }
                }
                // Returns the field, so with no captcha element the text from an earlier call, or
                // null, is returned.
                return captcha;
            }
        }

        /// <summary>
        /// Copies nickname, email, forename and surname from the reply into the shared UserAccount,
        /// leaving fields the reply omits unchanged. Only elements directly inside response, data,
        /// quota, status or error are reached, since unlisted elements are skipped whole.
        /// </summary>
        private UserAccount ParseWebResponseForGettingUser(Stream responseStream)
        {
            using (var reader = new XmlTextReader(responseStream))
            {
                reader.XmlResolver = null;
                while (reader.Read())
                {
                    if ((reader.NodeType == XmlNodeType.Element) && !reader.IsEmptyElement)
                    {
                        switch (reader.Name)
                        {
                            case "response":
                                break;

                            case "data":
                                break;

                            case "quota":
                                break;

                            case "status":
                                break;

                            case "error":
                                break;

                            // Each case first moves onto the element's text node;
                            // ReadContentAsString then reads that text.
                            case "nickname":
                                reader.Read();
                                UserAccount.UserName = reader.ReadContentAsString();
                                break;

                            case "email":
                                reader.Read();
                                UserAccount.Email = reader.ReadContentAsString();
                                break;

                            case "forename":
                                reader.Read();
                                UserAccount.FirstName = reader.ReadContentAsString();
                                break;

                            case "surname":
                                reader.Read();
                                UserAccount.LastName = reader.ReadContentAsString();
                                break;

                            default:
                                using (var subReader = reader.ReadSubtree())
                                {
                                    while (subReader.Read())
                                    {
                                    }
                                }
                                break;
                        }
                    }
                }
                // The shared account itself, so callers holding the UserAccount property see the
                // same values.
                return UserAccount;
            }
        }

        /// <summary>
        /// Sets IsChangeUserDetailSuccessfully from an authenticated element reached through the
        /// known wrappers, and raises a change for it. Without such an element the flag and
        /// listeners are left as they were.
        /// </summary>
        private void ParseWebResponseForChangeUserDetailStatus(Stream responseStream)
        {
            using (var reader = new XmlTextReader(responseStream))
            {
                reader.XmlResolver = null;
                while (reader.Read())
                {
                    if ((reader.NodeType == XmlNodeType.Element) && !reader.IsEmptyElement)
                    {
                        switch (reader.Name)
                        {
                            case "response":
                                break;

                            case "data":
                                break;

                            case "quota":
                                break;

                            // ReadContentAsBoolean accepts XML boolean forms such as true, false,
                            // 1 and 0; other text throws a FormatException, which ChangeUserDetail
                            // traces.
                            case "authenticated":
                                reader.Read();
                                UserAccount.IsChangeUserDetailSuccessfully = reader.ReadContentAsBoolean();
                                ReportPropertyChanged("IsChangeUserDetailsSuccessfully");
                                break;

                            default:
                                using (var subReader = reader.ReadSubtree())
                                {
                                    while (subReader.Read())
                                    {
                                    }
                                }
                                break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Shared by LogOn and LogOff. It copies uid, email and nickname, sets IsLogOn from
        /// authenticated and replaces ncssCookie from session_id. Fields the reply omits keep their
        /// values, and unlisted elements are skipped whole.
        /// </summary>
        private void ParseWebResponseForLoggingStatus(Stream responseStream)
        {
            using (var reader = new XmlTextReader(responseStream))
            {
                reader.XmlResolver = null;
                while (reader.Read())
                {
                    if ((reader.NodeType == XmlNodeType.Element) && !reader.IsEmptyElement)
                    {
                        switch (reader.Name)
                        {
                            case "response":
                                break;

                            case "data":
                                break;

                            case "quota":
                                break;

                            // The text replaces UserId directly; an empty <uid/> is skipped
                            // because only non-empty elements are handled.
                            case "uid":
                                reader.Read();
                                UserAccount.UserId = reader.ReadContentAsString();
                                break;

                            case "email":
                                reader.Read();
                                UserAccount.Email = reader.ReadContentAsString();
                                break;

                            case "nickname":
                                reader.Read();
                                UserAccount.UserName = reader.ReadContentAsString();
                                break;

                            // Listeners are told immediately after the flag is set, once for each
                            // authenticated element found.
                            case "authenticated":
                                reader.Read();
                                UserAccount.IsLogOn = reader.ReadContentAsBoolean();
                                ReportPropertyChanged("IsLogOn");
                                break;

                            // The raw session value is stored without the "NCSS=" prefix, which
                            // ChangeUserDetail, RetrieveUser and RetrieveStatisticInformation add
                            // when sending it.
                            case "session_id":
                                reader.Read();
                                ncssCookie = reader.ReadContentAsString();
                                break;

                            default:
                                using (var subReader = reader.ReadSubtree())
                                {
                                    while (subReader.Read())
                                    {
                                    }
                                }
                                break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Used by Register: copies uid into UserAccount and sets IsRegisterSuccessfully from a
        /// status element reached through the known wrappers, raising a change for it. Unlisted
        /// elements are skipped whole.
        /// </summary>
        private void ParseWebResponseForRegisteringStatus(Stream responseStream)
        {
            using (var reader = new XmlTextReader(responseStream))
            {
                reader.XmlResolver = null;
                while (reader.Read())
                {
                    if ((reader.NodeType == XmlNodeType.Element) && !reader.IsEmptyElement)
                    {
                        switch (reader.Name)
                        {
                            case "response":
                                break;

                            case "data":
                                break;

                            case "quota":
                                break;

                            case "uid":
                                reader.Read();
                                UserAccount.UserId = reader.ReadContentAsString();
                                break;

                            // This status is the same element ReadStatus already checked, so a
                            // successful CheckRestResponse usually means it reads ok here.
                            case "status":
                                reader.Read();
                                // Trimmed and lower-cased before comparing, so " OK " and "Ok"
                                // both count as success; any other text sets the flag false.
                                UserAccount.IsRegisterSuccessfully = (reader.ReadContentAsString().Trim().ToLower(CultureInfo.CurrentCulture).Equals("ok")) ? true : false;
                                ReportPropertyChanged("IsRegisterSuccessfully");
                                break;

                            default:
                                using (var subReader = reader.ReadSubtree())
                                {
                                    while (subReader.Read())
                                    {
                                    }
                                }
                                break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns true when a non-empty quota element is found through the response or data
        /// wrappers. The size elements are stepped onto but their values are not read or stored.
        /// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic")]
        public bool ParseWebResponseForStatisticInformation(Stream responseStream)
        {
            bool isLogedOn = false;
            using (var reader = new XmlTextReader(responseStream))
            {
                reader.XmlResolver = null;
                while (reader.Read())
                {
                    if ((reader.NodeType == XmlNodeType.Element) && !reader.IsEmptyElement)
                    {
                        switch (reader.Name)
                        {
                            case "response":
                                break;

                            case "data":
                                break;

                            // reader.Read moves onto the text; the loop then continues without
                            // keeping the value.
                            case "size_max":
                                reader.Read();
                                break;

                            case "size":
                                reader.Read();
                                break;

                            case "size_free":
                                reader.Read();
                                break;

                            // Presence alone decides the result; the quota's contents are then
                            // walked by the same loop.
                            case "quota":
                                isLogedOn = true;
                                break;

                            default:
                                using (var subReader = reader.ReadSubtree())
                                {
                                    while (subReader.Read())
                                    {
                                    }
                                }
                                break;
                        }
                    }
                }
            }
            // False when the reply had no non-empty quota element in a reachable position.
            return isLogedOn;
        }

        #endregion
    }
}
