#pragma warning disable 0168
#pragma warning disable 1591

using System;
using System.IO;
using System.Xml.Serialization;
using DesktopClientLib.ServiceHttpClient;
using Google.ProtocolBuffers;

namespace DesktopClientLib.Services
{
    /// <summary>
    /// Holds no instance state: every member is static and takes the ServiceClient as its first
    /// argument, so one client can be reused across any of these calls. Each method keeps the order
    /// OpenRequest, then headers and bodies, then Send, then EnsureResponseIsSuccessful, then read
    /// or Close. A header or body added after Send would not be part of the request already sent.
    /// </summary>
    public class SerializerTestService : AbstractService
    {
        /// <summary>
        /// Posts an opaque stream whose media type the caller chooses through contentType, and
        /// returns the response content as a Stream rather than a parsed object. This is the only
        /// method here that neither closes the response nor reads it into a typed value or string.
        /// </summary>
        public static Stream acceptBin(ServiceClient client, String contentType, Stream body, OnReadyStateChangeListener listener) 
        {
            ServiceQueryParams queryParams = new ServiceQueryParams();
            String urlString =  "SerializerTestService/acceptBin";
            ServiceRequest request = client.OpenRequest(new Uri(urlString, UriKind.Relative), queryParams);
            // The caller's contentType is set as a request header before the body is attached.
            // HTTP header names are case-insensitive, so the mixed-case spelling "content-Type"
            // names the standard Content-Type header.
            request.AddRequestHeader("content-Type", contentType);

            // Uses the non-generic AddRequestBody with the Stream itself, unlike the typed
            // AddRequestBody<T> calls elsewhere in this class.
            request.AddRequestBody("body", body);

            ServiceResponse response = request.Send("POST", listener);
            response.EnsureResponseIsSuccessful();
            Stream result = response.Content.Read();

            return result;
        }
        /// <summary>
        /// Sends a view object as the "data" query parameter of a GET rather than as a request
        /// body, and reads a view back from the XML response. How the object is turned into
        /// parameter text is left to ServiceQueryParams.Add&lt;view&gt;.
        /// </summary>
        public static view acceptDatabase(ServiceClient client, view data, OnReadyStateChangeListener listener) 
        {
            ServiceQueryParams queryParams = new ServiceQueryParams();
            queryParams.Add<view>("data", data);
            String urlString =  "SerializerTestService/acceptDatabase";

            ServiceRequest request = client.OpenRequest(new Uri(urlString, UriKind.Relative), queryParams);
            ServiceResponse response = request.Send("GET", listener);
            response.EnsureResponseIsSuccessful();
            // The result is a fresh view produced by ReadAsXmlSerializable, not the data argument
            // passed in, so a caller can compare the two to check a round trip.
            view result = response.Content.ReadAsXmlSerializable<view>();

            return result;
        }
        /// <summary>
        /// Sends an ArrayDataList as the "data" query parameter and returns nothing; only the
        /// status check tells the caller whether the call worked.
        /// </summary>
        public static void deserializerArrayPerformance(ServiceClient client, ArrayDataList data, OnReadyStateChangeListener listener) 
        {
            ServiceQueryParams queryParams = new ServiceQueryParams();
            queryParams.Add<ArrayDataList>("data", data);
            String urlString =  "SerializerTestService/deserializerArrayPerformance";

            ServiceRequest request = client.OpenRequest(new Uri(urlString, UriKind.Relative), queryParams);
            ServiceResponse response = request.Send("GET", listener);
            response.EnsureResponseIsSuccessful();
            // Close runs only when EnsureResponseIsSuccessful returns normally, because any
            // exception thrown there leaves the method before this line.
            response.Close();
        }
        /// <summary>
        /// The same pattern as deserializerArrayPerformance, but the query parameter holds a
        /// PSVectorDataList. The response body is never read; it is only checked and closed.
        /// </summary>
        public static void deserializerVectorPerformance(ServiceClient client, PSVectorDataList data, OnReadyStateChangeListener listener) 
        {
            ServiceQueryParams queryParams = new ServiceQueryParams();
            queryParams.Add<PSVectorDataList>("data", data);
            String urlString =  "SerializerTestService/deserializerVectorPerformance";

            ServiceRequest request = client.OpenRequest(new Uri(urlString, UriKind.Relative), queryParams);
            ServiceResponse response = request.Send("GET", listener);
            response.EnsureResponseIsSuccessful();
            response.Close();
        }
        /// <summary>
        /// A GET with an empty parameter set whose XML body is read as a CollectionOfLong.
        /// </summary>
        public static CollectionOfLong getListLong(ServiceClient client, OnReadyStateChangeListener listener) 
        {
            ServiceQueryParams queryParams = new ServiceQueryParams();
            String urlString =  "SerializerTestService/getListLong";

            ServiceRequest request = client.OpenRequest(new Uri(urlString, UriKind.Relative), queryParams);
            ServiceResponse response = request.Send("GET", listener);
            response.EnsureResponseIsSuccessful();
            CollectionOfLong result = response.Content.ReadAsXmlSerializable<CollectionOfLong>();

            return result;
        }
        /// <summary>
        /// Fetches an ArrayDataList by GET. This is the reverse direction of
        /// deserializerArrayPerformance, which sends the same type to the server instead of
        /// receiving it.
        /// </summary>
        public static ArrayDataList serializerArrayPerformance(ServiceClient client, OnReadyStateChangeListener listener) 
        {
            ServiceQueryParams queryParams = new ServiceQueryParams();
            String urlString =  "SerializerTestService/serializerArrayPerformance";

            ServiceRequest request = client.OpenRequest(new Uri(urlString, UriKind.Relative), queryParams);
            ServiceResponse response = request.Send("GET", listener);
            response.EnsureResponseIsSuccessful();
            ArrayDataList result = response.Content.ReadAsXmlSerializable<ArrayDataList>();

            return result;
        }
        /// <summary>
        /// Fetches a PSVectorDataList by GET. It pairs with deserializerVectorPerformance, which
        /// uploads that type as a query parameter.
        /// </summary>
        public static PSVectorDataList serializerVectorPerformance(ServiceClient client, OnReadyStateChangeListener listener) 
        {
            ServiceQueryParams queryParams = new ServiceQueryParams();
            String urlString =  "SerializerTestService/serializerVectorPerformance";

            ServiceRequest request = client.OpenRequest(new Uri(urlString, UriKind.Relative), queryParams);
            ServiceResponse response = request.Send("GET", listener);
            response.EnsureResponseIsSuccessful();
            PSVectorDataList result = response.Content.ReadAsXmlSerializable<PSVectorDataList>();

            return result;
        }
        /// <summary>
        /// Posts a CollectionOfPSTSCouple as the named body "body" and expects no content back, so
        /// the response is closed after the status check.
        /// </summary>
        public static void testAddCouple(ServiceClient client, CollectionOfPSTSCouple body, OnReadyStateChangeListener listener) 
        {
            ServiceQueryParams queryParams = new ServiceQueryParams();
            String urlString =  "SerializerTestService/testAddCouple";

            ServiceRequest request = client.OpenRequest(new Uri(urlString, UriKind.Relative), queryParams);
            // The generic AddRequestBody<T> receives the type argument, so the request is built
            // from the declared CollectionOfPSTSCouple type.
            request.AddRequestBody<CollectionOfPSTSCouple>("body", body);

            ServiceResponse response = request.Send("POST", listener);
            response.EnsureResponseIsSuccessful();
            response.Close();
        }
        /// <summary>
        /// A parameterless GET whose XML response is read into a PSAggregator.
        /// </summary>
        public static PSAggregator testAggregation(ServiceClient client, OnReadyStateChangeListener listener) 
        {
            ServiceQueryParams queryParams = new ServiceQueryParams();
            String urlString =  "SerializerTestService/testAggregation";

            ServiceRequest request = client.OpenRequest(new Uri(urlString, UriKind.Relative), queryParams);
            ServiceResponse response = request.Send("GET", listener);
            response.EnsureResponseIsSuccessful();
            PSAggregator result = response.Content.ReadAsXmlSerializable<PSAggregator>();

            return result;
        }
        /// <summary>
        /// Reads the XML response into testBooleanXmlResult, a type named after the endpoint, not
        /// into a bool.
        /// </summary>
        public static testBooleanXmlResult testBooleanXml(ServiceClient client, OnReadyStateChangeListener listener) 
        {
            ServiceQueryParams queryParams = new ServiceQueryParams();
            String urlString =  "SerializerTestService/testBooleanXml";

            ServiceRequest request = client.OpenRequest(new Uri(urlString, UriKind.Relative), queryParams);
            ServiceResponse response = request.Send("GET", listener);
            response.EnsureResponseIsSuccessful();
            testBooleanXmlResult result = response.Content.ReadAsXmlSerializable<testBooleanXmlResult>();

            return result;
        }
        /// <summary>
        /// Despite the binary-sounding name, the response is read through ReadAsXmlSerializable
        /// into a buffer object, not as a raw stream the way acceptBin reads its result.
        /// </summary>
        public static buffer testBytes(ServiceClient client, OnReadyStateChangeListener listener) 
        {
            ServiceQueryParams queryParams = new ServiceQueryParams();
            String urlString =  "SerializerTestService/testBytes";

            ServiceRequest request = client.OpenRequest(new Uri(urlString, UriKind.Relative), queryParams);
            ServiceResponse response = request.Send("GET", listener);
            response.EnsureResponseIsSuccessful();
            buffer result = response.Content.ReadAsXmlSerializable<buffer>();

            return result;
        }
        /// <summary>
        /// Returns a CollectionOfPSTSAlice read from XML. testList below calls a different endpoint
        /// but reads into the same collection type.
        /// </summary>
        public static CollectionOfPSTSAlice testCollection(ServiceClient client, OnReadyStateChangeListener listener) 
        {
            ServiceQueryParams queryParams = new ServiceQueryParams();
            String urlString =  "SerializerTestService/testCollection";

            ServiceRequest request = client.OpenRequest(new Uri(urlString, UriKind.Relative), queryParams);
            ServiceResponse response = request.Send("GET", listener);
            response.EnsureResponseIsSuccessful();
            CollectionOfPSTSAlice result = response.Content.ReadAsXmlSerializable<CollectionOfPSTSAlice>();

            return result;
        }
        /// <summary>
        /// Round-trips a PSTSAlice: the argument is posted as the body named "body", and the
        /// server's reply is read back into a new PSTSAlice instance.
        /// </summary>
        public static PSTSAlice testComplexInputParam(ServiceClient client, PSTSAlice body, OnReadyStateChangeListener listener) 
        {
            ServiceQueryParams queryParams = new ServiceQueryParams();
            String urlString =  "SerializerTestService/testComplexInputParam";

            ServiceRequest request = client.OpenRequest(new Uri(urlString, UriKind.Relative), queryParams);
            request.AddRequestBody<PSTSAlice>("body", body);

            ServiceResponse response = request.Send("POST", listener);
            response.EnsureResponseIsSuccessful();
            PSTSAlice result = response.Content.ReadAsXmlSerializable<PSTSAlice>();

            return result;
        }
        /// <summary>
        /// The same round-trip pattern as testComplexInputParam, but with complextype for both the
        /// posted body and the returned object.
        /// </summary>
        public static complextype testComplexInputParam2(ServiceClient client, complextype body, OnReadyStateChangeListener listener) 
        {
            ServiceQueryParams queryParams = new ServiceQueryParams();
            String urlString =  "SerializerTestService/testComplexInputParam2";

            ServiceRequest request = client.OpenRequest(new Uri(urlString, UriKind.Relative), queryParams);
            request.AddRequestBody<complextype>("body", body);

            ServiceResponse response = request.Send("POST", listener);
            response.EnsureResponseIsSuccessful();
            complextype result = response.Content.ReadAsXmlSerializable<complextype>();

            return result;
        }
        /// <summary>
        /// Posts two named bodies in a single request and returns the reply as plain text rather
        /// than a parsed object.
        /// </summary>
        public static String testComplexInputParams(ServiceClient client, PSTSAlice alice, complextype complexType, OnReadyStateChangeListener listener) 
        {
            ServiceQueryParams queryParams = new ServiceQueryParams();
            String urlString =  "SerializerTestService/testComplexInputParams";

            ServiceRequest request = client.OpenRequest(new Uri(urlString, UriKind.Relative), queryParams);
            // The two AddRequestBody calls are kept apart by their names "alice" and
            // "complexType"; how ServiceRequest combines them into one payload is decided inside
            // ServiceRequest.
            request.AddRequestBody<PSTSAlice>("alice", alice);

            request.AddRequestBody<complextype>("complexType", complexType);

            ServiceResponse response = request.Send("POST", listener);
            response.EnsureResponseIsSuccessful();
            String result = response.Content.ReadAsString();

            return result;
        }
        /// <summary>
        /// A GET that reads a complextype from the XML response. It takes no input besides the
        /// client and the listener.
        /// </summary>
        public static complextype testComplexType(ServiceClient client, OnReadyStateChangeListener listener) 
        {
            ServiceQueryParams queryParams = new ServiceQueryParams();
            String urlString =  "SerializerTestService/testComplexType";

            ServiceRequest request = client.OpenRequest(new Uri(urlString, UriKind.Relative), queryParams);
            ServiceResponse response = request.Send("GET", listener);
            response.EnsureResponseIsSuccessful();
            complextype result = response.Content.ReadAsXmlSerializable<complextype>();

            return result;
        }
        /// <summary>
        /// A GET that reads a PSTSAlice from the XML response, the GET counterpart of
        /// testComplexInputParam.
        /// </summary>
        public static PSTSAlice testComplexType2(ServiceClient client, OnReadyStateChangeListener listener) 
        {
            ServiceQueryParams queryParams = new ServiceQueryParams();
            String urlString =  "SerializerTestService/testComplexType2";

            ServiceRequest request = client.OpenRequest(new Uri(urlString, UriKind.Relative), queryParams);
            ServiceResponse response = request.Send("GET", listener);
            response.EnsureResponseIsSuccessful();
            PSTSAlice result = response.Content.ReadAsXmlSerializable<PSTSAlice>();

            return result;
        }
        /// <summary>
        /// Only the response body, read as Value, is returned; the response headers are not passed
        /// back to the caller by this method.
        /// </summary>
        public static Value testCustomResponseHeaders(ServiceClient client, OnReadyStateChangeListener listener) 
        {
            ServiceQueryParams queryParams = new ServiceQueryParams();
            String urlString =  "SerializerTestService/testCustomResponseHeaders";

            ServiceRequest request = client.OpenRequest(new Uri(urlString, UriKind.Relative), queryParams);
            ServiceResponse response = request.Send("GET", listener);
            response.EnsureResponseIsSuccessful();
            Value result = response.Content.ReadAsXmlSerializable<Value>();

            return result;
        }
        /// <summary>
        /// Returns the response text as is, without parsing it into a double, so any conversion,
        /// and the culture used for it, is left to the caller.
        /// </summary>
        public static String testDouble(ServiceClient client, OnReadyStateChangeListener listener) 
        {
            ServiceQueryParams queryParams = new ServiceQueryParams();
            String urlString =  "SerializerTestService/testDouble";

            ServiceRequest request = client.OpenRequest(new Uri(urlString, UriKind.Relative), queryParams);
            ServiceResponse response = request.Send("GET", listener);
            response.EnsureResponseIsSuccessful();
            String result = response.Content.ReadAsString();

            return result;
        }
        /// <summary>
        /// Like testDouble, the float value comes back as unparsed text from ReadAsString.
        /// </summary>
        public static String testFloat(ServiceClient client, OnReadyStateChangeListener listener) 
        {
            ServiceQueryParams queryParams = new ServiceQueryParams();
            String urlString =  "SerializerTestService/testFloat";

            ServiceRequest request = client.OpenRequest(new Uri(urlString, UriKind.Relative), queryParams);
            ServiceResponse response = request.Send("GET", listener);
            response.EnsureResponseIsSuccessful();
            String result = response.Content.ReadAsString();

            return result;
        }
        /// <summary>
        /// The only method here that sends several scalar query parameters. For int1 = 3, int2 = 4
        /// and string1 = "x", three entries named "int1", "int2" and "string1" are added in that
        /// order before the request is opened.
        /// </summary>
        public static String testInputParams(ServiceClient client, int int1, int int2, String string1, OnReadyStateChangeListener listener) 
        {
            ServiceQueryParams queryParams = new ServiceQueryParams();
            // These calls use the non-generic Add, unlike the Add<T> used for complex objects in
            // acceptDatabase and the deserializer methods.
            queryParams.Add("int1", int1);
            queryParams.Add("int2", int2);
            queryParams.Add("string1", string1);
            String urlString =  "SerializerTestService/testInputParams";

            ServiceRequest request = client.OpenRequest(new Uri(urlString, UriKind.Relative), queryParams);
            ServiceResponse response = request.Send("GET", listener);
            response.EnsureResponseIsSuccessful();
            String result = response.Content.ReadAsString();

            return result;
        }
        /// <summary>
        /// The integer reply is returned as text; the caller must parse it if it needs a number.
        /// </summary>
        public static String testInt(ServiceClient client, OnReadyStateChangeListener listener) 
        {
            ServiceQueryParams queryParams = new ServiceQueryParams();
            String urlString =  "SerializerTestService/testInt";

            ServiceRequest request = client.OpenRequest(new Uri(urlString, UriKind.Relative), queryParams);
            ServiceResponse response = request.Send("GET", listener);
            response.EnsureResponseIsSuccessful();
            String result = response.Content.ReadAsString();

            return result;
        }
        /// <summary>
        /// Same shape as testInt but for a different endpoint path; the reply is again returned as
        /// a string.
        /// </summary>
        public static String testInteger(ServiceClient client, OnReadyStateChangeListener listener) 
        {
            ServiceQueryParams queryParams = new ServiceQueryParams();
            String urlString =  "SerializerTestService/testInteger";

            ServiceRequest request = client.OpenRequest(new Uri(urlString, UriKind.Relative), queryParams);
            ServiceResponse response = request.Send("GET", listener);
            response.EnsureResponseIsSuccessful();
            String result = response.Content.ReadAsString();

            return result;
        }
        /// <summary>
        /// Reads an ArrayOfInteger wrapper from XML rather than an int[], so element access goes
        /// through that generated type.
        /// </summary>
        public static ArrayOfInteger testIntegerArray(ServiceClient client, OnReadyStateChangeListener listener) 
        {
            ServiceQueryParams queryParams = new ServiceQueryParams();
            String urlString =  "SerializerTestService/testIntegerArray";

            ServiceRequest request = client.OpenRequest(new Uri(urlString, UriKind.Relative), queryParams);
            ServiceResponse response = request.Send("GET", listener);
            response.EnsureResponseIsSuccessful();
            ArrayOfInteger result = response.Content.ReadAsXmlSerializable<ArrayOfInteger>();

            return result;
        }
        /// <summary>
        /// The integer arrives wrapped in XML and is read into a PSIntegerXml object, unlike
        /// testInt and testInteger, which return text.
        /// </summary>
        public static PSIntegerXml testIntegerXml(ServiceClient client, OnReadyStateChangeListener listener) 
        {
            ServiceQueryParams queryParams = new ServiceQueryParams();
            String urlString =  "SerializerTestService/testIntegerXml";

            ServiceRequest request = client.OpenRequest(new Uri(urlString, UriKind.Relative), queryParams);
            ServiceResponse response = request.Send("GET", listener);
            response.EnsureResponseIsSuccessful();
            PSIntegerXml result = response.Content.ReadAsXmlSerializable<PSIntegerXml>();

            return result;
        }
        /// <summary>
        /// Calls a different endpoint from testCollection but reads the result into the same
        /// CollectionOfPSTSAlice type.
        /// </summary>
        public static CollectionOfPSTSAlice testList(ServiceClient client, OnReadyStateChangeListener listener) 
        {
            ServiceQueryParams queryParams = new ServiceQueryParams();
            String urlString =  "SerializerTestService/testList";

            ServiceRequest request = client.OpenRequest(new Uri(urlString, UriKind.Relative), queryParams);
            ServiceResponse response = request.Send("GET", listener);
            response.EnsureResponseIsSuccessful();
            CollectionOfPSTSAlice result = response.Content.ReadAsXmlSerializable<CollectionOfPSTSAlice>();

            return result;
        }
        /// <summary>
        /// The long value is returned as raw text from ReadAsString, with no numeric conversion.
        /// </summary>
        public static String testLong(ServiceClient client, OnReadyStateChangeListener listener) 
        {
            ServiceQueryParams queryParams = new ServiceQueryParams();
            String urlString =  "SerializerTestService/testLong";

            ServiceRequest request = client.OpenRequest(new Uri(urlString, UriKind.Relative), queryParams);
            ServiceResponse response = request.Send("GET", listener);
            response.EnsureResponseIsSuccessful();
            String result = response.Content.ReadAsString();

            return result;
        }
        /// <summary>
        /// Reads a CollectionOfMyLong from XML, in contrast with getListLong, which reads a
        /// CollectionOfLong.
        /// </summary>
        public static CollectionOfMyLong testLongs(ServiceClient client, OnReadyStateChangeListener listener) 
        {
            ServiceQueryParams queryParams = new ServiceQueryParams();
            String urlString =  "SerializerTestService/testLongs";

            ServiceRequest request = client.OpenRequest(new Uri(urlString, UriKind.Relative), queryParams);
            ServiceResponse response = request.Send("GET", listener);
            response.EnsureResponseIsSuccessful();
            CollectionOfMyLong result = response.Content.ReadAsXmlSerializable<CollectionOfMyLong>();

            return result;
        }
        /// <summary>
        /// The integer goes into the URL path, not the query parameters, which stay empty.
        /// </summary>
        public static String testParamInPath(ServiceClient client, int iParamValue, OnReadyStateChangeListener listener) 
        {
            ServiceQueryParams queryParams = new ServiceQueryParams();
            String urlString =  "SerializerTestService/testParamInPath/{iParamValue}";
            // The "{iParamValue}" placeholder is replaced with the value's text: 42 gives
            // "SerializerTestService/testParamInPath/42" and -5 gives ".../testParamInPath/-5".
            // ToString() with no arguments uses the current culture's number format, including its
            // negative sign.
            urlString = urlString.Replace("{iParamValue}", iParamValue.ToString());

            ServiceRequest request = client.OpenRequest(new Uri(urlString, UriKind.Relative), queryParams);
            ServiceResponse response = request.Send("GET", listener);
            response.EnsureResponseIsSuccessful();
            String result = response.Content.ReadAsString();

            return result;
        }
        /// <summary>
        /// Posts a byteArray object as the body named "body" and reads the XML reply into
        /// testSetBytesRetVal.
        /// </summary>
        public static testSetBytesRetVal testSetBytes(ServiceClient client, byteArray body, OnReadyStateChangeListener listener) 
        {
            ServiceQueryParams queryParams = new ServiceQueryParams();
            String urlString =  "SerializerTestService/testSetBytes";

            ServiceRequest request = client.OpenRequest(new Uri(urlString, UriKind.Relative), queryParams);
            request.AddRequestBody<byteArray>("body", body);

            ServiceResponse response = request.Send("POST", listener);
            response.EnsureResponseIsSuccessful();
            testSetBytesRetVal result = response.Content.ReadAsXmlSerializable<testSetBytesRetVal>();

            return result;
        }
        /// <summary>
        /// Posts map entries as a CollectionOfPSTSMapEntry and reads the reply as a
        /// SetStringMapBoolean, so the request and result types differ.
        /// </summary>
        public static SetStringMapBoolean testSetStringMap(ServiceClient client, CollectionOfPSTSMapEntry body, OnReadyStateChangeListener listener) 
        {
            ServiceQueryParams queryParams = new ServiceQueryParams();
            String urlString =  "SerializerTestService/testSetStringMap";

            ServiceRequest request = client.OpenRequest(new Uri(urlString, UriKind.Relative), queryParams);
            request.AddRequestBody<CollectionOfPSTSMapEntry>("body", body);

            ServiceResponse response = request.Send("POST", listener);
            response.EnsureResponseIsSuccessful();
            SetStringMapBoolean result = response.Content.ReadAsXmlSerializable<SetStringMapBoolean>();

            return result;
        }
        /// <summary>
        /// Returns the response body as text exactly as ReadAsString produces it.
        /// </summary>
        public static String testString(ServiceClient client, OnReadyStateChangeListener listener) 
        {
            ServiceQueryParams queryParams = new ServiceQueryParams();
            String urlString =  "SerializerTestService/testString";

            ServiceRequest request = client.OpenRequest(new Uri(urlString, UriKind.Relative), queryParams);
            ServiceResponse response = request.Send("GET", listener);
            response.EnsureResponseIsSuccessful();
            String result = response.Content.ReadAsString();

            return result;
        }
        /// <summary>
        /// Reads an ArrayOfString from XML; testStringArray2 calls a different path but reads the
        /// same type.
        /// </summary>
        public static ArrayOfString testStringArray(ServiceClient client, OnReadyStateChangeListener listener) 
        {
            ServiceQueryParams queryParams = new ServiceQueryParams();
            String urlString =  "SerializerTestService/testStringArray";

            ServiceRequest request = client.OpenRequest(new Uri(urlString, UriKind.Relative), queryParams);
            ServiceResponse response = request.Send("GET", listener);
            response.EnsureResponseIsSuccessful();
            ArrayOfString result = response.Content.ReadAsXmlSerializable<ArrayOfString>();

            return result;
        }
        /// <summary>
        /// Differs from testStringArray only in the endpoint path; the request and the parsing are
        /// identical.
        /// </summary>
        public static ArrayOfString testStringArray2(ServiceClient client, OnReadyStateChangeListener listener) 
        {
            ServiceQueryParams queryParams = new ServiceQueryParams();
            String urlString =  "SerializerTestService/testStringArray2";

            ServiceRequest request = client.OpenRequest(new Uri(urlString, UriKind.Relative), queryParams);
            ServiceResponse response = request.Send("GET", listener);
            response.EnsureResponseIsSuccessful();
            ArrayOfString result = response.Content.ReadAsXmlSerializable<ArrayOfString>();

            return result;
        }
        /// <summary>
        /// testStringArrayList, testStringCollection, testStringList and testStringList2 all read
        /// into CollectionOfString. Only their endpoint paths differ, so a caller cannot tell from
        /// the result type which endpoint produced it.
        /// </summary>
        public static CollectionOfString testStringArrayList(ServiceClient client, OnReadyStateChangeListener listener) 
        {
            ServiceQueryParams queryParams = new ServiceQueryParams();
            String urlString =  "SerializerTestService/testStringArrayList";

            ServiceRequest request = client.OpenRequest(new Uri(urlString, UriKind.Relative), queryParams);
            ServiceResponse response = request.Send("GET", listener);
            response.EnsureResponseIsSuccessful();
            CollectionOfString result = response.Content.ReadAsXmlSerializable<CollectionOfString>();

            return result;
        }
        /// <summary>
        /// A GET to the string-collection endpoint, read into CollectionOfString.
        /// </summary>
        public static CollectionOfString testStringCollection(ServiceClient client, OnReadyStateChangeListener listener) 
        {
            ServiceQueryParams queryParams = new ServiceQueryParams();
            String urlString =  "SerializerTestService/testStringCollection";

            ServiceRequest request = client.OpenRequest(new Uri(urlString, UriKind.Relative), queryParams);
            ServiceResponse response = request.Send("GET", listener);
            response.EnsureResponseIsSuccessful();
            CollectionOfString result = response.Content.ReadAsXmlSerializable<CollectionOfString>();

            return result;
        }
        /// <summary>
        /// A GET to the string-list endpoint, read into CollectionOfString.
        /// </summary>
        public static CollectionOfString testStringList(ServiceClient client, OnReadyStateChangeListener listener) 
        {
            ServiceQueryParams queryParams = new ServiceQueryParams();
            String urlString =  "SerializerTestService/testStringList";

            ServiceRequest request = client.OpenRequest(new Uri(urlString, UriKind.Relative), queryParams);
            ServiceResponse response = request.Send("GET", listener);
            response.EnsureResponseIsSuccessful();
            CollectionOfString result = response.Content.ReadAsXmlSerializable<CollectionOfString>();

            return result;
        }
        /// <summary>
        /// A GET to a second string-list endpoint, with parsing identical to testStringList.
        /// </summary>
        public static CollectionOfString testStringList2(ServiceClient client, OnReadyStateChangeListener listener) 
        {
            ServiceQueryParams queryParams = new ServiceQueryParams();
            String urlString =  "SerializerTestService/testStringList2";

            ServiceRequest request = client.OpenRequest(new Uri(urlString, UriKind.Relative), queryParams);
            ServiceResponse response = request.Send("GET", listener);
            response.EnsureResponseIsSuccessful();
            CollectionOfString result = response.Content.ReadAsXmlSerializable<CollectionOfString>();

            return result;
        }
        /// <summary>
        /// Reads the map as a CollectionOfPSTSMapEntry, the same type testSetStringMap posts as its
        /// body.
        /// </summary>
        public static CollectionOfPSTSMapEntry testStringMap(ServiceClient client, OnReadyStateChangeListener listener) 
        {
            ServiceQueryParams queryParams = new ServiceQueryParams();
            String urlString =  "SerializerTestService/testStringMap";

            ServiceRequest request = client.OpenRequest(new Uri(urlString, UriKind.Relative), queryParams);
            ServiceResponse response = request.Send("GET", listener);
            response.EnsureResponseIsSuccessful();
            CollectionOfPSTSMapEntry result = response.Content.ReadAsXmlSerializable<CollectionOfPSTSMapEntry>();

            return result;
        }
        /// <summary>
        /// Reads the XML into testStringXmlResult instead of returning plain text as testString
        /// does.
        /// </summary>
        public static testStringXmlResult testStringXml(ServiceClient client, OnReadyStateChangeListener listener) 
        {
            ServiceQueryParams queryParams = new ServiceQueryParams();
            String urlString =  "SerializerTestService/testStringXml";

            ServiceRequest request = client.OpenRequest(new Uri(urlString, UriKind.Relative), queryParams);
            ServiceResponse response = request.Send("GET", listener);
            response.EnsureResponseIsSuccessful();
            testStringXmlResult result = response.Content.ReadAsXmlSerializable<testStringXmlResult>();

            return result;
        }
        /// <summary>
        /// The path segment is "service.wadl", while the method name has an underscore where the
        /// path has a dot. The whole document comes back as a string.
        /// </summary>
        public static String service_wadl(ServiceClient client, String host, OnReadyStateChangeListener listener) 
        {
            ServiceQueryParams queryParams = new ServiceQueryParams();
            String urlString =  "SerializerTestService/service.wadl";

            ServiceRequest request = client.OpenRequest(new Uri(urlString, UriKind.Relative), queryParams);
            // The caller's host value is sent as a Host request header; no other method here sets
            // that header.
            request.AddRequestHeader("host", host);

            ServiceResponse response = request.Send("GET", listener);
            response.EnsureResponseIsSuccessful();
            String result = response.Content.ReadAsString();

            return result;
        }
    }
}
