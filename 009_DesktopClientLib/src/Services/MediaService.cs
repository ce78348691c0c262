/*
 * Calls the device's media web service. Each static method makes one HTTP call in the same order
 * of steps: fill ServiceQueryParams, open a ServiceRequest on a relative "MediaService/..." URI,
 * attach a body or header if needed, Send with a verb and the listener, then
 * EnsureResponseIsSuccessful. Only after that check is the content read, as a deserialized object,
 * a string or a stream, or the response closed when nothing is returned. Each call goes through
 * the ServiceClient passed in, so the base address and connection come from that client.
 */
using System;
using System.IO;

using DesktopClientLib.ServiceHttpClient;

namespace DesktopClientLib.Services
{
    public class MediaService : AbstractService
    {
        /// <summary>
        /// Sends three ids as query parameters in a POST with no body and reads back a playlistLMT.
        /// </summary>
        public static playlistLMT addAudioToPlaylist(ServiceClient client, Int64 audioId, Int64 playOrder, Int64 playlistId, OnReadyStateChangeListener listener)
        {
			//build HTTP request
			ServiceQueryParams queries = new ServiceQueryParams();
			queries.Add("audioId", audioId);
			queries.Add("playOrder", playOrder);
			queries.Add("playlistId", playlistId);
			const string SERVICE_URI = "MediaService/addAudioToPlaylist";
			// UriKind.Relative makes the Uri constructor throw if the string were absolute; the
			// client supplies the base.
			ServiceRequest hridr = client.OpenRequest(new Uri(SERVICE_URI, UriKind.Relative), queries);
			//send HTTP request
            ServiceResponse hrcir = hridr.Send("POST", listener);
			//read the HTTP response
			hrcir.EnsureResponseIsSuccessful();
			// The body is read as the type given to ReadAsXmlSerializable.
			return hrcir.Content.ReadAsXmlSerializable<playlistLMT>();
        }

        /// <summary>
        /// An empty query list is still passed; the playlists travel in the request body under the
        /// name "body".
        /// </summary>
        public static CollectionOfMSPlaylist addPlaylists(ServiceClient client, CollectionOfMSPlaylist body, OnReadyStateChangeListener listener)
        {
			//build HTTP request
			ServiceQueryParams queries = new ServiceQueryParams();
			const string SERVICE_URI = "MediaService/addPlaylists";
			ServiceRequest hridr = client.OpenRequest(new Uri(SERVICE_URI, UriKind.Relative), queries);
			// The body has to be attached before Send, because Send sends the request.
			hridr.AddRequestBody<CollectionOfMSPlaylist>("body", body);
			//send HTTP request
            ServiceResponse hrcir = hridr.Send("POST", listener);
			//read the HTTP response
			hrcir.EnsureResponseIsSuccessful();
			return hrcir.Content.ReadAsXmlSerializable<CollectionOfMSPlaylist>();
        }

        public static void deletePlaylist(ServiceClient client, Int64 playlistId, OnReadyStateChangeListener listener)
        {
			//build HTTP request
			ServiceQueryParams queries = new ServiceQueryParams();
			queries.Add("playlistId", playlistId);
			const string SERVICE_URI = "MediaService/deletePlaylist";
			ServiceRequest hridr = client.OpenRequest(new Uri(SERVICE_URI, UriKind.Relative), queries);
			//send HTTP request
            ServiceResponse hrcir = hridr.Send("POST", listener);
			//read the HTTP response
			hrcir.EnsureResponseIsSuccessful();
			// Nothing is read from this response, so it is closed here, unlike the methods that
			// return content.
			hrcir.Close();
        }

        public static void deletePlaylists(ServiceClient client, Collection body, OnReadyStateChangeListener listener)
        {
			//build HTTP request
			ServiceQueryParams queries = new ServiceQueryParams();
			const string SERVICE_URI = "MediaService/deletePlaylists";
			ServiceRequest hridr = client.OpenRequest(new Uri(SERVICE_URI, UriKind.Relative), queries);
			// Same flow as deletePlaylist, but the ids go in a Collection body instead of a query
			// parameter.
			hridr.AddRequestBody<Collection>("body", body);
			//send HTTP request
            ServiceResponse hrcir = hridr.Send("POST", listener);
			//read the HTTP response
			hrcir.EnsureResponseIsSuccessful();
			hrcir.Close();
        }

        public static Stream getAudioFile(ServiceClient client, Int64 audioId, OnReadyStateChangeListener listener)
        {
			//build HTTP request
			ServiceQueryParams queries = new ServiceQueryParams();
			queries.Add("audioId", audioId);
			const string SERVICE_URI = "MediaService/getAudioFile";
			ServiceRequest hridr = client.OpenRequest(new Uri(SERVICE_URI, UriKind.Relative), queries);
			//send HTTP request
            ServiceResponse hrcir = hridr.Send("GET", listener);
			//read the HTTP response
			hrcir.EnsureResponseIsSuccessful();
			// The response is not closed here; the returned stream is left to the caller to read
			// and dispose.
			return hrcir.Content.Read();
        }

        /// <summary>
        /// GET with playlistId as the only query parameter; the audio list comes back deserialized.
        /// </summary>
        public static CollectionOfMSAudio getAudios(ServiceClient client, Int64 playlistId, OnReadyStateChangeListener listener)
        {
			//build HTTP request
			ServiceQueryParams queries = new ServiceQueryParams();
			queries.Add("playlistId", playlistId);
			const string SERVICE_URI = "MediaService/getAudios";
			ServiceRequest hridr = client.OpenRequest(new Uri(SERVICE_URI, UriKind.Relative), queries);
			//send HTTP request
            ServiceResponse hrcir = hridr.Send("GET", listener);
			//read the HTTP response
			hrcir.EnsureResponseIsSuccessful();
			return hrcir.Content.ReadAsXmlSerializable<CollectionOfMSAudio>();
        }

        /// <summary>
        /// GET with no parameters.
        /// </summary>
        public static CollectionOfMSPlaylist getPlaylists(ServiceClient client, OnReadyStateChangeListener listener)
        {
			//build HTTP request
			ServiceQueryParams queries = new ServiceQueryParams();
			const string SERVICE_URI = "MediaService/getPlaylists";
			ServiceRequest hridr = client.OpenRequest(new Uri(SERVICE_URI, UriKind.Relative), queries);
			//send HTTP request
            ServiceResponse hrcir = hridr.Send("GET", listener);
			//read the HTTP response
			hrcir.EnsureResponseIsSuccessful();
			return hrcir.Content.ReadAsXmlSerializable<CollectionOfMSPlaylist>();
        }

        public static String removeAudioFromPlaylist(ServiceClient client, Int64 audioId, Int64 playlistId, Boolean deleting, OnReadyStateChangeListener listener)
        {
			//build HTTP request
			ServiceQueryParams queries = new ServiceQueryParams();
			queries.Add("audioId", audioId);
			queries.Add("playlistId", playlistId);
			// The Boolean is added as a query parameter next to the two ids; the response text is
			// returned unparsed.
			queries.Add("deleting", deleting);
			const string SERVICE_URI = "MediaService/removeAudioFromPlaylist";
			ServiceRequest hridr = client.OpenRequest(new Uri(SERVICE_URI, UriKind.Relative), queries);
			//send HTTP request
            ServiceResponse hrcir = hridr.Send("GET", listener);
			//read the HTTP response
			hrcir.EnsureResponseIsSuccessful();
			return hrcir.Content.ReadAsString();
        }

        public static String removeAudiosFromPlaylist(ServiceClient client, Int64 playlistId, Boolean deleting, String body, OnReadyStateChangeListener listener)
        {
			//build HTTP request
			ServiceQueryParams queries = new ServiceQueryParams();
			queries.Add("playlistId", playlistId);
			queries.Add("deleting", deleting);
			const string SERVICE_URI = "MediaService/removeAudiosFromPlaylist";
			ServiceRequest hridr = client.OpenRequest(new Uri(SERVICE_URI, UriKind.Relative), queries);
			// A String body is sent together with query parameters in a POST.
			hridr.AddRequestBody<String>("body", body);
			//send HTTP request
            ServiceResponse hrcir = hridr.Send("POST", listener);
			//read the HTTP response
			hrcir.EnsureResponseIsSuccessful();
			return hrcir.Content.ReadAsString();
        }

        public static CollectionOfMSMediaFileInfo scanMediaFiles(ServiceClient client, CollectionOfFilenameInfo body, OnReadyStateChangeListener listener)
        {
			//build HTTP request
			ServiceQueryParams queries = new ServiceQueryParams();
			const string SERVICE_URI = "MediaService/scanMediaFiles";
			ServiceRequest hridr = client.OpenRequest(new Uri(SERVICE_URI, UriKind.Relative), queries);
			// The file name collection is posted as the body; the scan results come back as
			// CollectionOfMSMediaFileInfo.
			hridr.AddRequestBody<CollectionOfFilenameInfo>("body", body);
			//send HTTP request
            ServiceResponse hrcir = hridr.Send("POST", listener);
			//read the HTTP response
			hrcir.EnsureResponseIsSuccessful();
			return hrcir.Content.ReadAsXmlSerializable<CollectionOfMSMediaFileInfo>();
        }

        public static String updatePlaylist(ServiceClient client, Int64 playlistId, String playlistName, OnReadyStateChangeListener listener)
        {
			//build HTTP request
			ServiceQueryParams queries = new ServiceQueryParams();
			queries.Add("playlistId", playlistId);
			// The new name travels as a query parameter of a GET request.
			queries.Add("playlistName", playlistName);
			const string SERVICE_URI = "MediaService/updatePlaylist";
			ServiceRequest hridr = client.OpenRequest(new Uri(SERVICE_URI, UriKind.Relative), queries);
			//send HTTP request
            ServiceResponse hrcir = hridr.Send("GET", listener);
			//read the HTTP response
			hrcir.EnsureResponseIsSuccessful();
			return hrcir.Content.ReadAsString();
        }

        public static String uploadMediaFile(ServiceClient client, String dir, String filename, Boolean overwriting, Stream body, OnReadyStateChangeListener listener)
        {
			//build HTTP request
			ServiceQueryParams queries = new ServiceQueryParams();
			queries.Add("dir", dir);
			queries.Add("filename", filename);
			queries.Add("overwriting", overwriting);
			const string SERVICE_URI = "MediaService/uploadMediaFile";
			ServiceRequest hridr = client.OpenRequest(new Uri(SERVICE_URI, UriKind.Relative), queries);
			// Target folder, file name and overwrite flag go in the query, and the file content is
			// streamed as the body.
			hridr.AddRequestBody<Stream>("body", body);
			//send HTTP request
            ServiceResponse hrcir = hridr.Send("POST", listener);
			//read the HTTP response
			hrcir.EnsureResponseIsSuccessful();
			return hrcir.Content.ReadAsString();
        }

        public static String service_wadl(ServiceClient client, String host, OnReadyStateChangeListener listener)
        {
			//build HTTP request
			ServiceQueryParams queries = new ServiceQueryParams();
			const string SERVICE_URI = "MediaService/service.wadl";
			ServiceRequest hridr = client.OpenRequest(new Uri(SERVICE_URI, UriKind.Relative), queries);
			// The host value is sent as a request header, not as a query parameter; the
			// description text is returned as a string.
			hridr.AddRequestHeader("host", host);
			//send HTTP request
            ServiceResponse hrcir = hridr.Send("GET", listener);
			//read the HTTP response
			hrcir.EnsureResponseIsSuccessful();
			return hrcir.Content.ReadAsString();
        }

    }
}
