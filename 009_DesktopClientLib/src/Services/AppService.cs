/*
 * Wraps each remote AppService operation as a static method. Each method turns its arguments into
 * query parameters and opens a request on the caller's ServiceClient at a relative path under
 * AppService/. It then sends the request as GET with the caller's listener, runs the response
 * success check, and reads the body. No state is kept between calls, because the client and
 * listener are passed into every method. The methods differ only in their parameters, path and
 * body reader: stream, string or XML-deserialized collection.
 */
namespace DesktopClientLib.Services
{
    using System;
    using System.IO;
    using DesktopClientLib.ServiceHttpClient;
    using DesktopClientLib;
    
    
    /// <summary>
    /// All members are static, so callers never need an instance of this class to reach the
    /// service.
    /// </summary>
    public class AppService : AbstractService
    {
        /// <summary>
        /// Sends packageName as the only query parameter and returns the body from Content.Read as
        /// a Stream, not as decoded text.
        /// </summary>
        public static Stream getApplicationIcon(ServiceClient client, string packageName, OnReadyStateChangeListener listener)
        {
            // Query keys such as packageName are sent as written, so renaming a key here changes
            // the request itself, not just the code.
            ServiceQueryParams _serviceQueryParams = new ServiceQueryParams();
            _serviceQueryParams.Add("packageName", packageName);
            string _location = "AppService/getApplicationIcon";
            // The Uri has no base address, so the full target depends entirely on the client
            // passed in.
            ServiceRequest _serviceRequest = client.OpenRequest(new Uri(_location, UriKind.Relative), _serviceQueryParams);
            ServiceResponse _serviceResponse = _serviceRequest.Send("GET", listener);
            // The success check is called before any content is read, so the body is only touched
            // once this call returns.
            _serviceResponse.EnsureResponseIsSuccessful();
            return _serviceResponse.Content.Read();
        }
        
        /// <summary>
        /// Adds packageName and the integer resId as two query entries. For example, package "a"
        /// with resId 5 gives two values on the same GET. The body is returned as a string.
        /// </summary>
        public static string getApplicationString(ServiceClient client, string packageName, int resId, OnReadyStateChangeListener listener)
        {
            ServiceQueryParams _serviceQueryParams = new ServiceQueryParams();
            _serviceQueryParams.Add("packageName", packageName);
            _serviceQueryParams.Add("resId", resId);
            string _location = "AppService/getApplicationString";
            ServiceRequest _serviceRequest = client.OpenRequest(new Uri(_location, UriKind.Relative), _serviceQueryParams);
            ServiceResponse _serviceResponse = _serviceRequest.Send("GET", listener);
            _serviceResponse.EnsureResponseIsSuccessful();
            return _serviceResponse.Content.ReadAsString();
        }
        
        /// <summary>
        /// Sends an empty parameter set, which is still handed to OpenRequest, and deserializes the
        /// XML body into CollectionOfApplicationInfo.
        /// </summary>
        public static CollectionOfApplicationInfo getInstalledApplications(ServiceClient client, OnReadyStateChangeListener listener)
        {
            ServiceQueryParams _serviceQueryParams = new ServiceQueryParams();
            string _location = "AppService/getInstalledApplications";
            ServiceRequest _serviceRequest = client.OpenRequest(new Uri(_location, UriKind.Relative), _serviceQueryParams);
            ServiceResponse _serviceResponse = _serviceRequest.Send("GET", listener);
            _serviceResponse.EnsureResponseIsSuccessful();
            return _serviceResponse.Content.ReadAsXmlSerializable<CollectionOfApplicationInfo>();
        }
        
        /// <summary>
        /// Same flow as getInstalledApplications, but the body is deserialized into
        /// CollectionOfPackageInfo instead.
        /// </summary>
        public static CollectionOfPackageInfo getInstalledPackages(ServiceClient client, OnReadyStateChangeListener listener)
        {
            ServiceQueryParams _serviceQueryParams = new ServiceQueryParams();
            string _location = "AppService/getInstalledPackages";
            ServiceRequest _serviceRequest = client.OpenRequest(new Uri(_location, UriKind.Relative), _serviceQueryParams);
            ServiceResponse _serviceResponse = _serviceRequest.Send("GET", listener);
            _serviceResponse.EnsureResponseIsSuccessful();
            return _serviceResponse.Content.ReadAsXmlSerializable<CollectionOfPackageInfo>();
        }
        
        /// <summary>
        /// Takes the same two parameters as getApplicationString but returns the body unread as a
        /// Stream, for binary resources.
        /// </summary>
        public static Stream getRawApplicationResource(ServiceClient client, string packageName, int resId, OnReadyStateChangeListener listener)
        {
            ServiceQueryParams _serviceQueryParams = new ServiceQueryParams();
            _serviceQueryParams.Add("packageName", packageName);
            _serviceQueryParams.Add("resId", resId);
            string _location = "AppService/getRawApplicationResource";
            ServiceRequest _serviceRequest = client.OpenRequest(new Uri(_location, UriKind.Relative), _serviceQueryParams);
            ServiceResponse _serviceResponse = _serviceRequest.Send("GET", listener);
            _serviceResponse.EnsureResponseIsSuccessful();
            return _serviceResponse.Content.Read();
        }
        
        /// <summary>
        /// The file path travels as a query value on a GET, and the reply text is returned without
        /// being interpreted.
        /// </summary>
        public static string installPackage(ServiceClient client, string pathToFile, OnReadyStateChangeListener listener)
        {
            ServiceQueryParams _serviceQueryParams = new ServiceQueryParams();
            _serviceQueryParams.Add("pathToFile", pathToFile);
            string _location = "AppService/installPackage";
            ServiceRequest _serviceRequest = client.OpenRequest(new Uri(_location, UriKind.Relative), _serviceQueryParams);
            ServiceResponse _serviceResponse = _serviceRequest.Send("GET", listener);
            _serviceResponse.EnsureResponseIsSuccessful();
            return _serviceResponse.Content.ReadAsString();
        }
        
        /// <summary>
        /// The answer comes back as the body string rather than a bool, so callers must compare the
        /// text themselves.
        /// </summary>
        public static string isInstallNonMarketAppsAllowed(ServiceClient client, OnReadyStateChangeListener listener)
        {
            ServiceQueryParams _serviceQueryParams = new ServiceQueryParams();
            string _location = "AppService/isInstallNonMarketAppsAllowed";
            ServiceRequest _serviceRequest = client.OpenRequest(new Uri(_location, UriKind.Relative), _serviceQueryParams);
            ServiceResponse _serviceResponse = _serviceRequest.Send("GET", listener);
            _serviceResponse.EnsureResponseIsSuccessful();
            return _serviceResponse.Content.ReadAsString();
        }
        
        /// <summary>
        /// Follows installPackage, but the package is identified by packageName instead of a file
        /// path.
        /// </summary>
        public static string uninstallPackage(ServiceClient client, string packageName, OnReadyStateChangeListener listener)
        {
            ServiceQueryParams _serviceQueryParams = new ServiceQueryParams();
            _serviceQueryParams.Add("packageName", packageName);
            string _location = "AppService/uninstallPackage";
            ServiceRequest _serviceRequest = client.OpenRequest(new Uri(_location, UriKind.Relative), _serviceQueryParams);
            ServiceResponse _serviceResponse = _serviceRequest.Send("GET", listener);
            _serviceResponse.EnsureResponseIsSuccessful();
            return _serviceResponse.Content.ReadAsString();
        }
        
        /// <summary>
        /// The host argument is not a query value; it is sent as a request header instead.
        /// </summary>
        public static string service_wadl(ServiceClient client, string host, OnReadyStateChangeListener listener)
        {
            ServiceQueryParams _serviceQueryParams = new ServiceQueryParams();
            // The path ends in service.wadl with a dot, unlike the underscore in the method name.
            string _location = "AppService/service.wadl";
            ServiceRequest _serviceRequest = client.OpenRequest(new Uri(_location, UriKind.Relative), _serviceQueryParams);
            // This is the only method here that adds a header, and it sets it on the opened
            // request before Send is called.
            _serviceRequest.AddRequestHeader("host", host);
            ServiceResponse _serviceResponse = _serviceRequest.Send("GET", listener);
            _serviceResponse.EnsureResponseIsSuccessful();
            return _serviceResponse.Content.ReadAsString();
        }
    }
}
