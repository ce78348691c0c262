/*
 * Provides static client calls for a content provider REST service. Each method follows the same
 * path: it collects query parameters, opens a request on the given ServiceClient for the relative
 * path "ContentProviderService/<operation>", and attaches a body or header if needed. It then
 * sends the request with the given HTTP method and listener, checks the response, and reads the
 * reply as an XML-deserialized object, a string or a raw stream. No state is kept between calls;
 * everything comes from the client passed in.
 */
using System;
using System.Xml.Serialization;
using DesktopClientLib.ServiceHttpClient;
using System.IO;

namespace DesktopClientLib.Services 
{
    public class ContentProviderService : AbstractService
    {

                /// <summary>
                /// Sends the rows of the given view as the POST body and returns the server's
                /// UpdateResult; no query parameters are added.
                /// </summary>
                public static UpdateResult addRows(
            ServiceClient client,
            view body,
            OnReadyStateChangeListener listener)
            {
                ServiceQueryParams _params = new ServiceQueryParams();

                // Setup PATH.
                string _path = "ContentProviderService/addRows";

                ServiceRequest _request = client.OpenRequest(
                    new Uri(_path, UriKind.Relative),
                    _params);

                _request.AddRequestBody("body", body);
                // Send takes the HTTP verb as a string; the methods that change data use POST and
                // the reads use GET.
                ServiceResponse _response = _request.Send("POST", listener);
                // The same success check comes before any content is read in every method of this
                // class.
                _response.EnsureResponseIsSuccessful();


                return _response.Content.ReadAsXmlSerializable<UpdateResult>();
            }


            /// <summary>
            /// Fetches the database definitions with a plain GET that carries no parameters.
            /// </summary>
            public static DatabaseDefinitions description(
            ServiceClient client,
            
            
            
            OnReadyStateChangeListener listener)
            {
                ServiceQueryParams _params = new ServiceQueryParams();

                // Setup PATH.
                string _path = "ContentProviderService/description";

                ServiceRequest _request = client.OpenRequest(
                    new Uri(_path, UriKind.Relative),
                    _params);

                ServiceResponse _response = _request.Send("GET", listener);
                _response.EnsureResponseIsSuccessful();


                return _response.Content.ReadAsXmlSerializable<DatabaseDefinitions>();
            }


            /// <summary>
            /// Lists the database names for the given target, returned as an ArrayOfString.
            /// </summary>
            public static ArrayOfString getDatabaseList(
            ServiceClient client,
            string target,
            
            OnReadyStateChangeListener listener)
            {
                ServiceQueryParams _params = new ServiceQueryParams();

                _params.Add("target", target);

                // Setup PATH.
                string _path = "ContentProviderService/getDatabaseList";

                ServiceRequest _request = client.OpenRequest(
                    new Uri(_path, UriKind.Relative),
                    _params);

                ServiceResponse _response = _request.Send("GET", listener);
                _response.EnsureResponseIsSuccessful();


                return _response.Content.ReadAsXmlSerializable<ArrayOfString>();
            }


            /// <summary>
            /// All five inputs, including the paging values start and count, are added unchanged as
            /// query parameters, and the reply is deserialized into a view.
            /// </summary>
            public static view query(
            ServiceClient client,
            string target,
            string columns,
            int start,
            int count,
            int level,
            
            OnReadyStateChangeListener listener)
            {
                ServiceQueryParams _params = new ServiceQueryParams();

                _params.Add("target", target);
                _params.Add("columns", columns);
                _params.Add("start", start);
                _params.Add("count", count);
                _params.Add("level", level);

                // Setup PATH.
                string _path = "ContentProviderService/query";

                ServiceRequest _request = client.OpenRequest(
                    new Uri(_path, UriKind.Relative),
                    _params);

                ServiceResponse _response = _request.Send("GET", listener);
                _response.EnsureResponseIsSuccessful();


                return _response.Content.ReadAsXmlSerializable<view>();
            }


            /// <summary>
            /// Returns the response content as a stream without deserializing it and, unlike
            /// triggerMediaScanner, does not close the response here.
            /// </summary>
            public static Stream   readMediaStore(
            ServiceClient client,
            string target,
            
            OnReadyStateChangeListener listener)
            {
                ServiceQueryParams _params = new ServiceQueryParams();

                _params.Add("target", target);

                // Setup PATH.
                string _path = "ContentProviderService/readMediaStore";

                ServiceRequest _request = client.OpenRequest(
                    new Uri(_path, UriKind.Relative),
                    _params);

                ServiceResponse _response = _request.Send("GET", listener);
                _response.EnsureResponseIsSuccessful();


                return _response.Content.Read();
            }


            /// <summary>
            /// Same shape as addRows, but posts the view to removeRows.
            /// </summary>
            public static UpdateResult removeRows(
            ServiceClient client,
            view body,
            OnReadyStateChangeListener listener)
            {
                ServiceQueryParams _params = new ServiceQueryParams();

                // Setup PATH.
                string _path = "ContentProviderService/removeRows";

                ServiceRequest _request = client.OpenRequest(
                    new Uri(_path, UriKind.Relative),
                    _params);

                _request.AddRequestBody("body", body);
                ServiceResponse _response = _request.Send("POST", listener);
                _response.EnsureResponseIsSuccessful();


                return _response.Content.ReadAsXmlSerializable<UpdateResult>();
            }


            /// <summary>
            /// Posts only a path parameter and reads no content back.
            /// </summary>
            public static void triggerMediaScanner(
            ServiceClient client,
            string path,
            
            OnReadyStateChangeListener listener)
            {
                ServiceQueryParams _params = new ServiceQueryParams();

                _params.Add("path", path);

                // Setup PATH.
                string _path = "ContentProviderService/triggerMediaScanner";

                ServiceRequest _request = client.OpenRequest(
                    new Uri(_path, UriKind.Relative),
                    _params);

                ServiceResponse _response = _request.Send("POST", listener);
                _response.EnsureResponseIsSuccessful();
                // Closed here because no content is read from this reply; the other methods return
                // content from theirs instead.
                _response.Close();

            }


            /// <summary>
            /// Same shape as addRows, but posts the view to updateRows.
            /// </summary>
            public static UpdateResult updateRows(
            ServiceClient client,
            view body,
            OnReadyStateChangeListener listener)
            {
                ServiceQueryParams _params = new ServiceQueryParams();

                // Setup PATH.
                string _path = "ContentProviderService/updateRows";

                ServiceRequest _request = client.OpenRequest(
                    new Uri(_path, UriKind.Relative),
                    _params);

                _request.AddRequestBody("body", body);
                ServiceResponse _response = _request.Send("POST", listener);
                _response.EnsureResponseIsSuccessful();


                return _response.Content.ReadAsXmlSerializable<UpdateResult>();
            }


            /// <summary>
            /// Uploads the stream as the POST body for target and returns the reply text as a
            /// string.
            /// </summary>
            public static string   writeMediaStore(
            ServiceClient client,
            string target,
            Stream body,
            OnReadyStateChangeListener listener)
            {
                ServiceQueryParams _params = new ServiceQueryParams();

                _params.Add("target", target);

                // Setup PATH.
                string _path = "ContentProviderService/writeMediaStore";

                ServiceRequest _request = client.OpenRequest(
                    new Uri(_path, UriKind.Relative),
                    _params);

                _request.AddRequestBody("body", body);
                ServiceResponse _response = _request.Send("POST", listener);
                _response.EnsureResponseIsSuccessful();


                return _response.Content.ReadAsString();
            }


            /// <summary>
            /// Fetches the service description document at service.wadl.
            /// </summary>
            public static string   service_wadl(
            ServiceClient client,
            string host,
            
            OnReadyStateChangeListener listener)
            {
                ServiceQueryParams _params = new ServiceQueryParams();

                // Setup PATH.
                string _path = "ContentProviderService/service.wadl";

                ServiceRequest _request = client.OpenRequest(
                    new Uri(_path, UriKind.Relative),
                    _params);

                // host goes into a request header rather than a query parameter, unlike the target
                // values of the other methods.
                _request.AddRequestHeader("host", host);
                ServiceResponse _response = _request.Send("GET", listener);
                _response.EnsureResponseIsSuccessful();


                return _response.Content.ReadAsString();
            }

    }
} // ns DesktopClientLib.Services
