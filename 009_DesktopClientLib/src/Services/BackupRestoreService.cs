/*
 * Wraps each BackupRestoreService HTTP endpoint in a static method. Every method builds a
 * ServiceQueryParams from its arguments, opens a request for a relative resource path on the given
 * ServiceClient, and sends it as GET with the caller's listener. It then calls
 * EnsureResponseIsSuccessful before reading the body. Results come back either as the raw response
 * text or deserialized from XML into a result type. Because ServiceQueryParams skips null values,
 * a null string argument is left out of the query rather than sent empty.
 */
using System;
using System.Xml.Serialization;
using DesktopClientLib.ServiceHttpClient;

namespace DesktopClientLib.Services
{
    public class BackupRestoreService : AbstractService
    {
        /// <summary>
        /// Sends title and filename as query values, leaving out any that is null, and returns the
        /// body as plain text without parsing it.
        /// </summary>
        public static String backup(ServiceClient client, String title, String filename, OnReadyStateChangeListener listener)
        {
            ServiceQueryParams queryParams = new ServiceQueryParams();
            queryParams.Add("title", title);
            queryParams.Add("filename", filename);
            String resource = "BackupRestoreService/backup";

            ServiceRequest request = client.OpenRequest(new Uri(resource, UriKind.Relative), queryParams);
            ServiceResponse response = request.Send("GET", listener);
            // Runs before the body is read, so content is only read from a response that has
            // passed this check.
            response.EnsureResponseIsSuccessful();
            return response.Content.ReadAsString();
        }
      
        /// <summary>
        /// Takes nothing but the client and listener, so the request carries an empty query string,
        /// and the body text is returned as it is.
        /// </summary>
        public static String cancel(ServiceClient client, OnReadyStateChangeListener listener)
        {
            ServiceQueryParams queryParams = new ServiceQueryParams();
            String resource = "BackupRestoreService/cancel";

            ServiceRequest request = client.OpenRequest(new Uri(resource, UriKind.Relative), queryParams);
            ServiceResponse response = request.Send("GET", listener);
            response.EnsureResponseIsSuccessful();
            return response.Content.ReadAsString();
        }
      
        /// <summary>
        /// Reads the body through ReadAsXmlSerializable, so the response must be XML in the shape
        /// of BackupRestoreFullInfoResult.
        /// </summary>
        public static BackupRestoreFullInfoResult fullInfo(ServiceClient client, OnReadyStateChangeListener listener)
        {
            ServiceQueryParams queryParams = new ServiceQueryParams();
            String resource = "BackupRestoreService/fullInfo";

            ServiceRequest request = client.OpenRequest(new Uri(resource, UriKind.Relative), queryParams);
            ServiceResponse response = request.Send("GET", listener);
            response.EnsureResponseIsSuccessful();
            return response.Content.ReadAsXmlSerializable<BackupRestoreFullInfoResult>();
        }
      
        /// <summary>
        /// icons goes through the bool overload and is sent as the text true or false; the XML
        /// reply becomes a BackupRestoreAppInfoResult.
        /// </summary>
        public static BackupRestoreAppInfoResult getApps(ServiceClient client, String filename, bool icons, OnReadyStateChangeListener listener)
        {
            ServiceQueryParams queryParams = new ServiceQueryParams();
            queryParams.Add("filename", filename);
            queryParams.Add("icons", icons);
            String resource = "BackupRestoreService/getApps";

            ServiceRequest request = client.OpenRequest(new Uri(resource, UriKind.Relative), queryParams);
            ServiceResponse response = request.Send("GET", listener);
            response.EnsureResponseIsSuccessful();
            return response.Content.ReadAsXmlSerializable<BackupRestoreAppInfoResult>();
        }
      
        /// <summary>
        /// Sends only name, with no language or country unlike getLocalizedHandlerName, and returns
        /// the plain-text body.
        /// </summary>
        public static String getDefaultLocalizedHandlerName(ServiceClient client, String name, OnReadyStateChangeListener listener)
        {
            ServiceQueryParams queryParams = new ServiceQueryParams();
            queryParams.Add("name", name);
            String resource = "BackupRestoreService/getDefaultLocalizedHandlerName";

            ServiceRequest request = client.OpenRequest(new Uri(resource, UriKind.Relative), queryParams);
            ServiceResponse response = request.Send("GET", listener);
            response.EnsureResponseIsSuccessful();
            return response.Content.ReadAsString();
        }
      
        /// <summary>
        /// Looks up one backup by filename and parses the XML reply into BackupFileInfoResult.
        /// </summary>
        public static BackupFileInfoResult getDetails(ServiceClient client, String filename, OnReadyStateChangeListener listener)
        {
            ServiceQueryParams queryParams = new ServiceQueryParams();
            queryParams.Add("filename", filename);
            String resource = "BackupRestoreService/getDetails";

            ServiceRequest request = client.OpenRequest(new Uri(resource, UriKind.Relative), queryParams);
            ServiceResponse response = request.Send("GET", listener);
            response.EnsureResponseIsSuccessful();
            return response.Content.ReadAsXmlSerializable<BackupFileInfoResult>();
        }
      
        /// <summary>
        /// Sends an empty query and returns the body text unparsed.
        /// </summary>
        public static String getDirectoryName(ServiceClient client, OnReadyStateChangeListener listener)
        {
            ServiceQueryParams queryParams = new ServiceQueryParams();
            String resource = "BackupRestoreService/getDirectoryName";

            ServiceRequest request = client.OpenRequest(new Uri(resource, UriKind.Relative), queryParams);
            ServiceResponse response = request.Send("GET", listener);
            response.EnsureResponseIsSuccessful();
            return response.Content.ReadAsString();
        }
      
        /// <summary>
        /// Follows the same steps as getDirectoryName, but against the getDirectoryPath resource.
        /// </summary>
        public static String getDirectoryPath(ServiceClient client, OnReadyStateChangeListener listener)
        {
            ServiceQueryParams queryParams = new ServiceQueryParams();
            String resource = "BackupRestoreService/getDirectoryPath";

            ServiceRequest request = client.OpenRequest(new Uri(resource, UriKind.Relative), queryParams);
            ServiceResponse response = request.Send("GET", listener);
            response.EnsureResponseIsSuccessful();
            return response.Content.ReadAsString();
        }
      
        /// <summary>
        /// Reads the XML reply as BackupRestoreStringResult, the same result type that getHandlers
        /// uses.
        /// </summary>
        public static BackupRestoreStringResult getFilenames(ServiceClient client, OnReadyStateChangeListener listener)
        {
            ServiceQueryParams queryParams = new ServiceQueryParams();
            String resource = "BackupRestoreService/getFilenames";

            ServiceRequest request = client.OpenRequest(new Uri(resource, UriKind.Relative), queryParams);
            ServiceResponse response = request.Send("GET", listener);
            response.EnsureResponseIsSuccessful();
            return response.Content.ReadAsXmlSerializable<BackupRestoreStringResult>();
        }
      
        /// <summary>
        /// Parses the reply into BackupRestoreStringResult, like getFilenames.
        /// </summary>
        public static BackupRestoreStringResult getHandlers(ServiceClient client, OnReadyStateChangeListener listener)
        {
            ServiceQueryParams queryParams = new ServiceQueryParams();
            String resource = "BackupRestoreService/getHandlers";

            ServiceRequest request = client.OpenRequest(new Uri(resource, UriKind.Relative), queryParams);
            ServiceResponse response = request.Send("GET", listener);
            response.EnsureResponseIsSuccessful();
            return response.Content.ReadAsXmlSerializable<BackupRestoreStringResult>();
        }
      
        /// <summary>
        /// Sends name, language and country in that order, for example
        /// name=x&amp;language=en&amp;country=US; any of them that is null is dropped from the
        /// query.
        /// </summary>
        public static String getLocalizedHandlerName(ServiceClient client, String name, String language, String country, OnReadyStateChangeListener listener)
        {
            ServiceQueryParams queryParams = new ServiceQueryParams();
            queryParams.Add("name", name);
            queryParams.Add("language", language);
            queryParams.Add("country", country);
            String resource = "BackupRestoreService/getLocalizedHandlerName";

            ServiceRequest request = client.OpenRequest(new Uri(resource, UriKind.Relative), queryParams);
            ServiceResponse response = request.Send("GET", listener);
            response.EnsureResponseIsSuccessful();
            return response.Content.ReadAsString();
        }
      
        /// <summary>
        /// Parses the XML reply into BackupRestoreStatusResult.
        /// </summary>
        public static BackupRestoreStatusResult getStatus(ServiceClient client, OnReadyStateChangeListener listener)
        {
            ServiceQueryParams queryParams = new ServiceQueryParams();
            String resource = "BackupRestoreService/getStatus";

            ServiceRequest request = client.OpenRequest(new Uri(resource, UriKind.Relative), queryParams);
            ServiceResponse response = request.Send("GET", listener);
            response.EnsureResponseIsSuccessful();
            return response.Content.ReadAsXmlSerializable<BackupRestoreStatusResult>();
        }
      
        /// <summary>
        /// Sends filename and returns the plain-text body.
        /// </summary>
        public static String remove(ServiceClient client, String filename, OnReadyStateChangeListener listener)
        {
            ServiceQueryParams queryParams = new ServiceQueryParams();
            queryParams.Add("filename", filename);
            String resource = "BackupRestoreService/remove";

            ServiceRequest request = client.OpenRequest(new Uri(resource, UriKind.Relative), queryParams);
            ServiceResponse response = request.Send("GET", listener);
            response.EnsureResponseIsSuccessful();
            return response.Content.ReadAsString();
        }
      
        /// <summary>
        /// handlers is sent as one escaped value, so characters such as &amp; or = inside it are
        /// percent-encoded and can't split the query.
        /// </summary>
        public static String restore(ServiceClient client, String filename, String handlers, OnReadyStateChangeListener listener)
        {
            ServiceQueryParams queryParams = new ServiceQueryParams();
            queryParams.Add("filename", filename);
            queryParams.Add("handlers", handlers);
            String resource = "BackupRestoreService/restore";

            ServiceRequest request = client.OpenRequest(new Uri(resource, UriKind.Relative), queryParams);
            ServiceResponse response = request.Send("GET", listener);
            response.EnsureResponseIsSuccessful();
            return response.Content.ReadAsString();
        }
      
        /// <summary>
        /// id goes through the int overload, so it is sent as its decimal ToString text, for
        /// example id=42.
        /// </summary>
        public static String restoreApp(ServiceClient client, String filename, Int32 id, OnReadyStateChangeListener listener)
        {
            ServiceQueryParams queryParams = new ServiceQueryParams();
            queryParams.Add("filename", filename);
            queryParams.Add("id", id);
            String resource = "BackupRestoreService/restoreApp";

            ServiceRequest request = client.OpenRequest(new Uri(resource, UriKind.Relative), queryParams);
            ServiceResponse response = request.Send("GET", listener);
            response.EnsureResponseIsSuccessful();
            return response.Content.ReadAsString();
        }
      
        /// <summary>
        /// The only method that adds a request header: host is set from the argument before Send,
        /// and the query string stays empty.
        /// </summary>
        public static String service_wadl(ServiceClient client, String host, OnReadyStateChangeListener listener)
        {
            ServiceQueryParams queryParams = new ServiceQueryParams();
            String resource = "BackupRestoreService/service.wadl";

            ServiceRequest request = client.OpenRequest(new Uri(resource, UriKind.Relative), queryParams);
            request.AddRequestHeader("host", host);
            ServiceResponse response = request.Send("GET", listener);
            response.EnsureResponseIsSuccessful();
            return response.Content.ReadAsString();
        }
    }
}
