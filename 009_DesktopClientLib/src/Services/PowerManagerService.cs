/*
 * Exposes the PowerManagerService endpoints as static methods that each send one GET through
 * ServiceClient with no query parameters and call EnsureResponseIsSuccessful before reading the
 * body. getBatteryStatus deserializes the XML body into BatteryStatus, while service_wadl returns
 * the body as text and forwards host as the Host header.
 */
using System;
using DesktopClientLib.ServiceHttpClient;
namespace DesktopClientLib.Services {
  public class PowerManagerService : AbstractService {
    public static BatteryStatus getBatteryStatus(ServiceClient client, OnReadyStateChangeListener listener) {
      DesktopClientLib.ServiceHttpClient.ServiceQueryParams _params = new DesktopClientLib.ServiceHttpClient.ServiceQueryParams();
      string path = "PowerManagerService/getBatteryStatus";
      ServiceRequest req = client.OpenRequest(new Uri(path, UriKind.Relative), _params);
      ServiceResponse resp = req.Send("GET", listener);
      // Checked before deserializing, so the body is only parsed after the response has been
      // validated.
      resp.EnsureResponseIsSuccessful();
      return (BatteryStatus) resp.Content.ReadAsXmlSerializable<BatteryStatus>();
    }
    public static string service_wadl(ServiceClient client, string host, OnReadyStateChangeListener listener) {
      DesktopClientLib.ServiceHttpClient.ServiceQueryParams _params = new DesktopClientLib.ServiceHttpClient.ServiceQueryParams();
      string path = "PowerManagerService/service.wadl";
      ServiceRequest req = client.OpenRequest(new Uri(path, UriKind.Relative), _params);
      req.AddRequestHeader("host", host);
      ServiceResponse resp = req.Send("GET", listener);
      resp.EnsureResponseIsSuccessful();
      return (string) resp.Content.ReadAsString();
    }
  }
}
