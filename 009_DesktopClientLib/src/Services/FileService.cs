/*
 * Static client calls for a remote file service, one per server operation. Each call follows the
 * same path: it packs its arguments into a ServiceQueryParams, opens a request for the relative
 * operation path "FileService/<name>" on the given ServiceClient, and sends it with the caller's
 * listener. It then calls EnsureResponseIsSuccessful before doing any of four things with the
 * body: deserializing XML into a result type, returning the raw content stream, returning it as a
 * string, or closing the response when nothing is read. No state is kept between calls; every call
 * depends only on its arguments and the client.
 */
using System;
using System.IO;
using DesktopClientLib.ServiceHttpClient;

namespace DesktopClientLib.Services {
	public class FileService : AbstractService {
		/// <summary>
		/// The directory is named by the "path" query parameter, and the XML reply is deserialized
		/// into a File. FileServiceWrapper.Browse walks that File's files collection to build its
		/// child list.
		/// </summary>
		public static File browseByPath(ServiceClient client, String path, OnReadyStateChangeListener listener){
			ServiceQueryParams query = new ServiceQueryParams();
			query.Add("path", path);
			String api = "FileService/browseByPath";
			// The Uri is built with UriKind.Relative, so the operation string carries no scheme or
			// host. Building it as absolute would throw UriFormatException.
			ServiceRequest request = client.OpenRequest(new Uri(api, UriKind.Relative), query);
			ServiceResponse response = request.Send("GET", listener);
			// The status check comes before the content is read, so the XML deserializer only ever
			// sees a body from a response that passed the check.
			response.EnsureResponseIsSuccessful();
			
			return response.Content.ReadAsXmlSerializable<File>();
		}
		/// <summary>
		/// This is the same call as browseByPath, except the target is identified by a "uri" query
		/// parameter instead of "path".
		/// </summary>
		public static File browseByUri(ServiceClient client, String uri, OnReadyStateChangeListener listener){
			ServiceQueryParams query = new ServiceQueryParams();
			query.Add("uri", uri);
			String api = "FileService/browseByUri";
			ServiceRequest request = client.OpenRequest(new Uri(api, UriKind.Relative), query);
			ServiceResponse response = request.Send("GET", listener);
			response.EnsureResponseIsSuccessful();
			
			return response.Content.ReadAsXmlSerializable<File>();
		}
		/// <summary>
		/// There are no arguments, so the query collection stays empty but is still passed to
		/// OpenRequest.
		/// </summary>
		public static File browseRoots(ServiceClient client, OnReadyStateChangeListener listener){
			ServiceQueryParams query = new ServiceQueryParams();
			String api = "FileService/browseRoots";
			ServiceRequest request = client.OpenRequest(new Uri(api, UriKind.Relative), query);
			ServiceResponse response = request.Send("GET", listener);
			response.EnsureResponseIsSuccessful();
			
			return response.Content.ReadAsXmlSerializable<File>();
		}
		/// <summary>
		/// create and createAlways send the same single "path" parameter and differ only in the
		/// operation name. FileServiceWrapper.CreateFile uses createAlways.
		/// </summary>
		public static void create(ServiceClient client, String path, OnReadyStateChangeListener listener){
			ServiceQueryParams query = new ServiceQueryParams();
			query.Add("path", path);
			String api = "FileService/create";
			ServiceRequest request = client.OpenRequest(new Uri(api, UriKind.Relative), query);
			// Mutating operations such as this one are sent as GET, and all of their input travels
			// in the query string with no request body.
			ServiceResponse response = request.Send("GET", listener);
			response.EnsureResponseIsSuccessful();
			// No content is read, so the response is closed right after the success check.
			response.Close();
		}
		public static void createAlways(ServiceClient client, String path, OnReadyStateChangeListener listener){
			ServiceQueryParams query = new ServiceQueryParams();
			query.Add("path", path);
			String api = "FileService/createAlways";
			ServiceRequest request = client.OpenRequest(new Uri(api, UriKind.Relative), query);
			ServiceResponse response = request.Send("GET", listener);
			response.EnsureResponseIsSuccessful();
			response.Close();
		}
		public static void delete(ServiceClient client, String path, OnReadyStateChangeListener listener){
			ServiceQueryParams query = new ServiceQueryParams();
			query.Add("path", path);
			String api = "FileService/delete";
			ServiceRequest request = client.OpenRequest(new Uri(api, UriKind.Relative), query);
			ServiceResponse response = request.Send("GET", listener);
			response.EnsureResponseIsSuccessful();
			response.Close();
		}
		/// <summary>
		/// The stream becomes a request body part named "file" and is sent with POST; upload and
		/// write name their part "body" instead. The stream is not closed here, so the caller keeps
		/// ownership of it.
		/// </summary>
		public static void formUpload(ServiceClient client, String path, Stream file, OnReadyStateChangeListener listener){
			ServiceQueryParams query = new ServiceQueryParams();
			query.Add("path", path);
			String api = "FileService/formUpload";
			ServiceRequest request = client.OpenRequest(new Uri(api, UriKind.Relative), query);
			request.AddRequestBody("file", file);
			ServiceResponse response = request.Send("POST", listener);
			response.EnsureResponseIsSuccessful();
			response.Close();
		}
		/// <summary>
		/// FileServiceWrapper.GetSDCardInfo reads externalStorageDirectory and storageState from
		/// this result and feeds the directory to getFSStats.
		/// </summary>
		public static EnvironmentInfo getEnvironmentInfo(ServiceClient client, OnReadyStateChangeListener listener){
			ServiceQueryParams query = new ServiceQueryParams();
			String api = "FileService/getEnvironmentInfo";
			ServiceRequest request = client.OpenRequest(new Uri(api, UriKind.Relative), query);
			ServiceResponse response = request.Send("GET", listener);
			response.EnsureResponseIsSuccessful();
			
			return response.Content.ReadAsXmlSerializable<EnvironmentInfo>();
		}
		/// <summary>
		/// The returned FSStats holds block figures that the caller multiplies into byte totals.
		/// For example, blockCount 1,000 times blockSize 4,096 gives 4,096,000 bytes.
		/// </summary>
		public static FSStats getFSStats(ServiceClient client, String path, OnReadyStateChangeListener listener){
			ServiceQueryParams query = new ServiceQueryParams();
			query.Add("path", path);
			String api = "FileService/getFSStats";
			ServiceRequest request = client.OpenRequest(new Uri(api, UriKind.Relative), query);
			ServiceResponse response = request.Send("GET", listener);
			response.EnsureResponseIsSuccessful();
			
			return response.Content.ReadAsXmlSerializable<FSStats>();
		}
		/// <summary>
		/// The api string must match the server's operation name exactly, including its spelling.
		/// The method name is independent of it.
		/// </summary>
		public static FileAttributes getFileAttibutes(ServiceClient client, String path, OnReadyStateChangeListener listener){
			ServiceQueryParams query = new ServiceQueryParams();
			query.Add("path", path);
			String api = "FileService/getFileAttibutes";
			ServiceRequest request = client.OpenRequest(new Uri(api, UriKind.Relative), query);
			ServiceResponse response = request.Send("GET", listener);
			response.EnsureResponseIsSuccessful();
			
			return response.Content.ReadAsXmlSerializable<FileAttributes>();
		}
		/// <summary>
		/// This returns a File for a single path. Browse calls it first and checks
		/// attributes.isDirectory before listing anything.
		/// </summary>
		public static File getFileInfo(ServiceClient client, String path, OnReadyStateChangeListener listener){
			ServiceQueryParams query = new ServiceQueryParams();
			query.Add("path", path);
			String api = "FileService/getFileInfo";
			ServiceRequest request = client.OpenRequest(new Uri(api, UriKind.Relative), query);
			ServiceResponse response = request.Send("GET", listener);
			response.EnsureResponseIsSuccessful();
			
			return response.Content.ReadAsXmlSerializable<File>();
		}
		public static FilePathInfo getFilePathInfo(ServiceClient client, String path, OnReadyStateChangeListener listener){
			ServiceQueryParams query = new ServiceQueryParams();
			query.Add("path", path);
			String api = "FileService/getFilePathInfo";
			ServiceRequest request = client.OpenRequest(new Uri(api, UriKind.Relative), query);
			ServiceResponse response = request.Send("GET", listener);
			response.EnsureResponseIsSuccessful();
			
			return response.Content.ReadAsXmlSerializable<FilePathInfo>();
		}
		public static FileUriInfo getFileUriInfo(ServiceClient client, String path, OnReadyStateChangeListener listener){
			ServiceQueryParams query = new ServiceQueryParams();
			query.Add("path", path);
			String api = "FileService/getFileUriInfo";
			ServiceRequest request = client.OpenRequest(new Uri(api, UriKind.Relative), query);
			ServiceResponse response = request.Send("GET", listener);
			response.EnsureResponseIsSuccessful();
			
			return response.Content.ReadAsXmlSerializable<FileUriInfo>();
		}
		/// <summary>
		/// This uses the same request shape as listFiles, but the reply is deserialized into
		/// DirectoryList rather than FileNames. Picking the wrong method yields a deserialization
		/// mismatch, not a different request.
		/// </summary>
		public static DirectoryList listDirectory(ServiceClient client, String path, OnReadyStateChangeListener listener){
			ServiceQueryParams query = new ServiceQueryParams();
			query.Add("path", path);
			String api = "FileService/listDirectory";
			ServiceRequest request = client.OpenRequest(new Uri(api, UriKind.Relative), query);
			ServiceResponse response = request.Send("GET", listener);
			response.EnsureResponseIsSuccessful();
			
			return response.Content.ReadAsXmlSerializable<DirectoryList>();
		}
		public static FileNames listFiles(ServiceClient client, String path, OnReadyStateChangeListener listener){
			ServiceQueryParams query = new ServiceQueryParams();
			query.Add("path", path);
			String api = "FileService/listFiles";
			ServiceRequest request = client.OpenRequest(new Uri(api, UriKind.Relative), query);
			ServiceResponse response = request.Send("GET", listener);
			response.EnsureResponseIsSuccessful();
			
			return response.Content.ReadAsXmlSerializable<FileNames>();
		}
		/// <summary>
		/// mkdir and mkdirs differ only in the operation name sent. FileServiceWrapper.CreateFolder
		/// uses mkdir.
		/// </summary>
		public static void mkdir(ServiceClient client, String path, OnReadyStateChangeListener listener){
			ServiceQueryParams query = new ServiceQueryParams();
			query.Add("path", path);
			String api = "FileService/mkdir";
			ServiceRequest request = client.OpenRequest(new Uri(api, UriKind.Relative), query);
			ServiceResponse response = request.Send("GET", listener);
			response.EnsureResponseIsSuccessful();
			response.Close();
		}
		public static void mkdirs(ServiceClient client, String path, OnReadyStateChangeListener listener){
			ServiceQueryParams query = new ServiceQueryParams();
			query.Add("path", path);
			String api = "FileService/mkdirs";
			ServiceRequest request = client.OpenRequest(new Uri(api, UriKind.Relative), query);
			ServiceResponse response = request.Send("GET", listener);
			response.EnsureResponseIsSuccessful();
			response.Close();
		}
		/// <summary>
		/// offset and limit are passed through unchanged as query values. For example, Download
		/// sends offset 0 and limit -1, and their meaning is applied by the server.
		/// </summary>
		public static Stream read(ServiceClient client, String path, Int64 offset, Int64 limit, OnReadyStateChangeListener listener){
			ServiceQueryParams query = new ServiceQueryParams();
			query.Add("path", path);
			query.Add("offset", offset);
			query.Add("limit", limit);
			String api = "FileService/read";
			ServiceRequest request = client.OpenRequest(new Uri(api, UriKind.Relative), query);
			ServiceResponse response = request.Send("GET", listener);
			response.EnsureResponseIsSuccessful();
			
			// The content stream is handed back without being read and without closing the
			// response, so the caller must read and close it. Download closes it in its finally
			// block.
			return response.Content.Read();
		}
		/// <summary>
		/// Both the source and the destination travel as query parameters, "path" and "dest", on a
		/// GET request.
		/// </summary>
		public static void rename(ServiceClient client, String path, String dest, OnReadyStateChangeListener listener){
			ServiceQueryParams query = new ServiceQueryParams();
			query.Add("path", path);
			query.Add("dest", dest);
			String api = "FileService/rename";
			ServiceRequest request = client.OpenRequest(new Uri(api, UriKind.Relative), query);
			ServiceResponse response = request.Send("GET", listener);
			response.EnsureResponseIsSuccessful();
			response.Close();
		}
		/// <summary>
		/// The time value is sent as given, with no conversion from local time or any other unit
		/// here.
		/// </summary>
		public static void setLastModified(ServiceClient client, String path, long time, OnReadyStateChangeListener listener){
			ServiceQueryParams query = new ServiceQueryParams();
			query.Add("path", path);
			query.Add("time", time);
			String api = "FileService/setLastModified";
			ServiceRequest request = client.OpenRequest(new Uri(api, UriKind.Relative), query);
			ServiceResponse response = request.Send("GET", listener);
			response.EnsureResponseIsSuccessful();
			response.Close();
		}
		public static void setReadOnly(ServiceClient client, String path, OnReadyStateChangeListener listener){
			ServiceQueryParams query = new ServiceQueryParams();
			query.Add("path", path);
			String api = "FileService/setReadOnly";
			ServiceRequest request = client.OpenRequest(new Uri(api, UriKind.Relative), query);
			ServiceResponse response = request.Send("GET", listener);
			response.EnsureResponseIsSuccessful();
			response.Close();
		}
		/// <summary>
		/// Unlike write, no append flag is sent. The stream is added as part "body" and left open
		/// for the caller to close.
		/// </summary>
		public static void upload(ServiceClient client, String path, Stream body, OnReadyStateChangeListener listener){
			ServiceQueryParams query = new ServiceQueryParams();
			query.Add("path", path);
			String api = "FileService/upload";
			ServiceRequest request = client.OpenRequest(new Uri(api, UriKind.Relative), query);
			request.AddRequestBody("body", body);
			ServiceResponse response = request.Send("POST", listener);
			response.EnsureResponseIsSuccessful();
			response.Close();
		}
		/// <summary>
		/// The append flag goes in the query string while the data goes in the POST body.
		/// FileServiceWrapper.Upload passes false after first calling createAlways on the same
		/// path.
		/// </summary>
		public static void write(ServiceClient client, String path, Boolean append, Stream body, OnReadyStateChangeListener listener){
			ServiceQueryParams query = new ServiceQueryParams();
			query.Add("path", path);
			query.Add("append", append);
			String api = "FileService/write";
			ServiceRequest request = client.OpenRequest(new Uri(api, UriKind.Relative), query);
			request.AddRequestBody("body", body);
			ServiceResponse response = request.Send("POST", listener);
			response.EnsureResponseIsSuccessful();
			response.Close();
		}
		/// <summary>
		/// This takes a host value instead of operation arguments and returns the whole reply body
		/// as a string rather than a deserialized type.
		/// </summary>
		public static String service_wadl(ServiceClient client, String host, OnReadyStateChangeListener listener){
			ServiceQueryParams query = new ServiceQueryParams();
			String api = "FileService/service.wadl";
			ServiceRequest request = client.OpenRequest(new Uri(api, UriKind.Relative), query);
			// The caller's value is set as the request's host header before sending.
			request.AddRequestHeader("host", host);
			ServiceResponse response = request.Send("GET", listener);
			response.EnsureResponseIsSuccessful();
			
			return response.Content.ReadAsString();
		}
	}
}
