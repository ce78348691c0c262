/*
 * Exposes the PlatformService endpoints as static methods that each send one GET through the given
 * ServiceClient and keep no state between calls. Every method builds an empty ServiceQueryParams,
 * opens a request on a path relative to the client, sends it with the caller's listener and calls
 * EnsureResponseIsSuccessful before touching the body. The four typed getters deserialize the XML
 * body into their result type with ReadAsXmlSerializable, while service_wadl returns the body
 * unparsed as a string. The caller owns the ServiceClient and listener, and nothing here retries
 * or caches.
 */
using System;
using DesktopClientLib.ServiceHttpClient;
namespace DesktopClientLib.Services {
  public class PlatformService : AbstractService {
    public static PSApkInfo getApkVersion(ServiceClient client, OnReadyStateChangeListener listener) {
      DesktopClientLib.ServiceHttpClient.ServiceQueryParams _params = new DesktopClientLib.ServiceHttpClient.ServiceQueryParams();
      string path = "PlatformService/getApkVersion";
      ServiceRequest req = client.OpenRequest(new Uri(path, UriKind.Relative), _params);
      ServiceResponse resp = req.Send("GET", listener);
      // Called before Content is read, so any check it makes on the response status happens before
      // the body is deserialized.
      resp.EnsureResponseIsSuccessful();
      return (PSApkInfo) resp.Content.ReadAsXmlSerializable<PSApkInfo>();
    }
    /// <summary>
    /// Same request sequence as getApkVersion, differing only in path and the XML result type.
    /// </summary>
    public static comneroandroidneroconnectservicesplatformservicePlatformServiceDeviceInfo getDeviceInfo(ServiceClient client, OnReadyStateChangeListener listener) {
      DesktopClientLib.ServiceHttpClient.ServiceQueryParams _params = new DesktopClientLib.ServiceHttpClient.ServiceQueryParams();
      string path = "PlatformService/getDeviceInfo";
      ServiceRequest req = client.OpenRequest(new Uri(path, UriKind.Relative), _params);
      ServiceResponse resp = req.Send("GET", listener);
      resp.EnsureResponseIsSuccessful();
      return (comneroandroidneroconnectservicesplatformservicePlatformServiceDeviceInfo) resp.Content.ReadAsXmlSerializable<comneroandroidneroconnectservicesplatformservicePlatformServiceDeviceInfo>();
    }
    public static PSPlatformInfo getPlatformInfo(ServiceClient client, OnReadyStateChangeListener listener) {
      DesktopClientLib.ServiceHttpClient.ServiceQueryParams _params = new DesktopClientLib.ServiceHttpClient.ServiceQueryParams();
      string path = "PlatformService/getPlatformInfo";
      ServiceRequest req = client.OpenRequest(new Uri(path, UriKind.Relative), _params);
      ServiceResponse resp = req.Send("GET", listener);
      resp.EnsureResponseIsSuccessful();
      return (PSPlatformInfo) resp.Content.ReadAsXmlSerializable<PSPlatformInfo>();
    }
    public static PSTelephonyInfo getTelephonyInfo(ServiceClient client, OnReadyStateChangeListener listener) {
      DesktopClientLib.ServiceHttpClient.ServiceQueryParams _params = new DesktopClientLib.ServiceHttpClient.ServiceQueryParams();
      string path = "PlatformService/getTelephonyInfo";
      ServiceRequest req = client.OpenRequest(new Uri(path, UriKind.Relative), _params);
      ServiceResponse resp = req.Send("GET", listener);
      resp.EnsureResponseIsSuccessful();
      return (PSTelephonyInfo) resp.Content.ReadAsXmlSerializable<PSTelephonyInfo>();
    }
    /// <summary>
    /// Fetches the service description as text; host is added as the Host header, so the caller
    /// decides which host name the request carries.
    /// </summary>
    public static string service_wadl(ServiceClient client, string host, OnReadyStateChangeListener listener) {
      DesktopClientLib.ServiceHttpClient.ServiceQueryParams _params = new DesktopClientLib.ServiceHttpClient.ServiceQueryParams();
      string path = "PlatformService/service.wadl";
      ServiceRequest req = client.OpenRequest(new Uri(path, UriKind.Relative), _params);
      req.AddRequestHeader("host", host);
      ServiceResponse resp = req.Send("GET", listener);
      resp.EnsureResponseIsSuccessful();
      return (string) resp.Content.ReadAsString();
    }
  }
}
