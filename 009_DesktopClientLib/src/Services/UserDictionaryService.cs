/*
 * Two static calls against the UserDictionaryService endpoint. addWord sends a word, its frequency
 * and its locale type, then closes the response after the success check. service_wadl returns the
 * endpoint's reply body as text, using the caller's host header.
 */
using System;
using DesktopClientLib.ServiceHttpClient;

namespace DesktopClientLib.Services {
	public class UserDictionaryService : AbstractService {
		public static void addWord(ServiceClient client, String word, int frequency, String localeType, OnReadyStateChangeListener listener){
			ServiceQueryParams query = new ServiceQueryParams();
			query.Add("word", word);
			query.Add("frequency", frequency);
			query.Add("localeType", localeType);
			String api = "UserDictionaryService/addWord";
			ServiceRequest request = client.OpenRequest(new Uri(api, UriKind.Relative), query);
			// It is sent as POST, yet every value still travels in the query string and no request
			// body is added.
			ServiceResponse response = request.Send("POST", listener);
			response.EnsureResponseIsSuccessful();
			response.Close();
		}
		public static String service_wadl(ServiceClient client, String host, OnReadyStateChangeListener listener){
			ServiceQueryParams query = new ServiceQueryParams();
			String api = "UserDictionaryService/service.wadl";
			ServiceRequest request = client.OpenRequest(new Uri(api, UriKind.Relative), query);
			request.AddRequestHeader("host", host);
			ServiceResponse response = request.Send("GET", listener);
			response.EnsureResponseIsSuccessful();
			
			return response.Content.ReadAsString();
		}
	}
}
