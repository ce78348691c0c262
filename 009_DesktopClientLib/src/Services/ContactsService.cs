/*
 * Each remote contacts operation is wrapped in a static method that builds a request against a
 * relative path under "ContactsService/", sends it through the caller's ServiceClient and turns
 * the reply into a typed result. Every method follows the same sequence: put any scalar arguments
 * into a ServiceQueryParams, open the request with the path and those parameters, attach an XML
 * body named "body" when there is one, and send with GET or POST while passing the listener along.
 * The response is then checked for success, after which its content is deserialized as XML, read
 * as a string, or the response is closed when nothing is returned. The methods read and write no
 * fields, so all context comes from the client and listener arguments.
 */
namespace DesktopClientLib.Services
{
    using DesktopClientLib.ServiceHttpClient;
    using System;

    /// <summary>
    /// Derives from AbstractService, but every method shown is static and works only from its
    /// arguments, so no instance is needed to call any of them.
    /// </summary>
    public class ContactsService : AbstractService
    {
        /// <summary>
        /// Sends the group as the XML request body by POST with no query parameters. It returns the
        /// group deserialized from the reply, which is a new object rather than the one passed in.
        /// </summary>
        public static PSContactGroup addContactGroup(ServiceClient client, PSContactGroup body, OnReadyStateChangeListener listener)
        {
            ServiceResponse response;
            // An empty parameter set is still built because OpenRequest takes one in every method
            // here; methods without scalar arguments pass it unfilled.
            ServiceQueryParams queryParams = new ServiceQueryParams();
            // The path is relative and goes to the client as is, so the endpoint name in the
            // string is the only thing that separates this call from the others.
            ServiceRequest request = client.OpenRequest(new Uri("ContactsService/addContactGroup", UriKind.Relative), queryParams);
            // The body is registered under the fixed name "body", the same name every
            // body-carrying method here uses, and its type argument matches the declared parameter
            // type.
            request.AddRequestBody<PSContactGroup>("body", body);
            (response = request.Send("POST", listener)).EnsureResponseIsSuccessful();
            // Content is read only after the success check on the Send result, so deserialization
            // happens on a response that has already passed that check.
            return response.Content.ReadAsXmlSerializable<PSContactGroup>();
        }

        /// <summary>
        /// Combines three query parameters with a body of group ID pairs. For example, accountName
        /// "work", accountType "t" and mappingId 7 add three entries in that order, and the pairs
        /// go in the POST body.
        /// </summary>
        public static AddContentResult addContentToMapping(ServiceClient client, string accountName, string accountType, long mappingId, ArrayOfGroupIDPair body, OnReadyStateChangeListener listener)
        {
            ServiceResponse response;
            ServiceQueryParams queryParams = new ServiceQueryParams();
            queryParams.Add("accountName", accountName);
            queryParams.Add("accountType", accountType);
            // The long is handed to Add unconverted; turning it into query text is left to
            // ServiceQueryParams.
            queryParams.Add("mappingId", mappingId);
            ServiceRequest request = client.OpenRequest(new Uri("ContactsService/addContentToMapping", UriKind.Relative), queryParams);
            request.AddRequestBody<ArrayOfGroupIDPair>("body", body);
            (response = request.Send("POST", listener)).EnsureResponseIsSuccessful();
            // The reply is read as an AddContentResult, not as the pairs that were sent.
            return response.Content.ReadAsXmlSerializable<AddContentResult>();
        }

        /// <summary>
        /// Single-contact form of addRawContacts: one PSRawContact goes in as the body and the
        /// reply is deserialized back into a PSRawContact.
        /// </summary>
        public static PSRawContact addRawContact(ServiceClient client, PSRawContact body, OnReadyStateChangeListener listener)
        {
            ServiceResponse response;
            ServiceQueryParams queryParams = new ServiceQueryParams();
            ServiceRequest request = client.OpenRequest(new Uri("ContactsService/addRawContact", UriKind.Relative), queryParams);
            request.AddRequestBody<PSRawContact>("body", body);
            (response = request.Send("POST", listener)).EnsureResponseIsSuccessful();
            return response.Content.ReadAsXmlSerializable<PSRawContact>();
        }

        /// <summary>
        /// Batch form of addRawContact, with a CollectionOfPSRawContact both sent and returned; the
        /// request shape is otherwise identical.
        /// </summary>
        public static CollectionOfPSRawContact addRawContacts(ServiceClient client, CollectionOfPSRawContact body, OnReadyStateChangeListener listener)
        {
            ServiceResponse response;
            ServiceQueryParams queryParams = new ServiceQueryParams();
            ServiceRequest request = client.OpenRequest(new Uri("ContactsService/addRawContacts", UriKind.Relative), queryParams);
            request.AddRequestBody<CollectionOfPSRawContact>("body", body);
            (response = request.Send("POST", listener)).EnsureResponseIsSuccessful();
            return response.Content.ReadAsXmlSerializable<CollectionOfPSRawContact>();
        }

        /// <summary>
        /// Posts sync control items for one account. It returns nothing, so the response is closed
        /// right after the success check instead of being read.
        /// </summary>
        public static void addSyncControl(ServiceClient client, string accountName, string accountType, ArrayOfSyncControlItem body, OnReadyStateChangeListener listener)
        {
            ServiceResponse response;
            ServiceQueryParams queryParams = new ServiceQueryParams();
            queryParams.Add("accountName", accountName);
            queryParams.Add("accountType", accountType);
            ServiceRequest request = client.OpenRequest(new Uri("ContactsService/addSyncControl", UriKind.Relative), queryParams);
            request.AddRequestBody<ArrayOfSyncControlItem>("body", body);
            (response = request.Send("POST", listener)).EnsureResponseIsSuccessful();
            // With no content to read, Close is the last use of the response in this method.
            response.Close();
        }

        /// <summary>
        /// Identifies the account only through the two query values and sends no body. Unlike the
        /// other calls that remove data here, it goes out as GET.
        /// </summary>
        public static void clearAllRawContacts(ServiceClient client, string accountName, string accountType, OnReadyStateChangeListener listener)
        {
            ServiceResponse response;
            ServiceQueryParams queryParams = new ServiceQueryParams();
            queryParams.Add("accountName", accountName);
            queryParams.Add("accountType", accountType);
            // Both account values were added before OpenRequest, so they are part of the request
            // when it is opened.
            ServiceRequest request = client.OpenRequest(new Uri("ContactsService/clearAllRawContacts", UriKind.Relative), queryParams);
            (response = request.Send("GET", listener)).EnsureResponseIsSuccessful();
            response.Close();
        }

        /// <summary>
        /// Uses POST with no body, so every input, including the new mapping's name, travels as a
        /// query parameter; the reply is a NewMappingId.
        /// </summary>
        public static NewMappingId createMapping(ServiceClient client, string accountName, string accountType, string mappingName, OnReadyStateChangeListener listener)
        {
            ServiceResponse response;
            ServiceQueryParams queryParams = new ServiceQueryParams();
            queryParams.Add("accountName", accountName);
            queryParams.Add("accountType", accountType);
            queryParams.Add("mappingName", mappingName);
            ServiceRequest request = client.OpenRequest(new Uri("ContactsService/createMapping", UriKind.Relative), queryParams);
            (response = request.Send("POST", listener)).EnsureResponseIsSuccessful();
            return response.Content.ReadAsXmlSerializable<NewMappingId>();
        }

        /// <summary>
        /// Returns the reply text as is through ReadAsString, with no XML deserialization and no
        /// query parameters.
        /// </summary>
        public static string debugControlTablenames(ServiceClient client, OnReadyStateChangeListener listener)
        {
            ServiceResponse response;
            ServiceQueryParams queryParams = new ServiceQueryParams();
            ServiceRequest request = client.OpenRequest(new Uri("ContactsService/debugControlTablenames", UriKind.Relative), queryParams);
            (response = request.Send("GET", listener)).EnsureResponseIsSuccessful();
            return response.Content.ReadAsString();
        }

        /// <summary>
        /// Passes tablename through as the single query value and, like debugControlTablenames,
        /// returns the raw reply text.
        /// </summary>
        public static string debugTable(ServiceClient client, string tablename, OnReadyStateChangeListener listener)
        {
            ServiceResponse response;
            ServiceQueryParams queryParams = new ServiceQueryParams();
            queryParams.Add("tablename", tablename);
            ServiceRequest request = client.OpenRequest(new Uri("ContactsService/debugTable", UriKind.Relative), queryParams);
            (response = request.Send("GET", listener)).EnsureResponseIsSuccessful();
            return response.Content.ReadAsString();
        }

        /// <summary>
        /// Control IDs to delete go in the POST body while the account pair goes in the query.
        /// Nothing is read back, so the response is closed after the check.
        /// </summary>
        public static void deleteSyncControl(ServiceClient client, string accountName, string accountType, ArrayOfControlID body, OnReadyStateChangeListener listener)
        {
            ServiceResponse response;
            ServiceQueryParams queryParams = new ServiceQueryParams();
            queryParams.Add("accountName", accountName);
            queryParams.Add("accountType", accountType);
            ServiceRequest request = client.OpenRequest(new Uri("ContactsService/deleteSyncControl", UriKind.Relative), queryParams);
            request.AddRequestBody<ArrayOfControlID>("body", body);
            (response = request.Send("POST", listener)).EnsureResponseIsSuccessful();
            response.Close();
        }

        /// <summary>
        /// Takes no arguments beyond the client and listener; the account list comes back as
        /// CollectionOfPSContactsAccountInfo.
        /// </summary>
        public static CollectionOfPSContactsAccountInfo getAllAccounts(ServiceClient client, OnReadyStateChangeListener listener)
        {
            ServiceResponse response;
            ServiceQueryParams queryParams = new ServiceQueryParams();
            ServiceRequest request = client.OpenRequest(new Uri("ContactsService/getAllAccounts", UriKind.Relative), queryParams);
            (response = request.Send("GET", listener)).EnsureResponseIsSuccessful();
            return response.Content.ReadAsXmlSerializable<CollectionOfPSContactsAccountInfo>();
        }

        /// <summary>
        /// Same request and result shape as getAllMapping; only the endpoint path differs, and both
        /// deserialize into CollectionOfMyIDLong.
        /// </summary>
        public static CollectionOfMyIDLong getAllContactGroupIDs(ServiceClient client, string accountName, string accountType, OnReadyStateChangeListener listener)
        {
            ServiceResponse response;
            ServiceQueryParams queryParams = new ServiceQueryParams();
            queryParams.Add("accountName", accountName);
            queryParams.Add("accountType", accountType);
            ServiceRequest request = client.OpenRequest(new Uri("ContactsService/getAllContactGroupIDs", UriKind.Relative), queryParams);
            (response = request.Send("GET", listener)).EnsureResponseIsSuccessful();
            return response.Content.ReadAsXmlSerializable<CollectionOfMyIDLong>();
        }

        /// <summary>
        /// Shares its parameters and result type with getAllContactGroupIDs, so callers tell the
        /// two apart only by which method they call.
        /// </summary>
        public static CollectionOfMyIDLong getAllMapping(ServiceClient client, string accountName, string accountType, OnReadyStateChangeListener listener)
        {
            ServiceResponse response;
            ServiceQueryParams queryParams = new ServiceQueryParams();
            queryParams.Add("accountName", accountName);
            queryParams.Add("accountType", accountType);
            ServiceRequest request = client.OpenRequest(new Uri("ContactsService/getAllMapping", UriKind.Relative), queryParams);
            (response = request.Send("GET", listener)).EnsureResponseIsSuccessful();
            return response.Content.ReadAsXmlSerializable<CollectionOfMyIDLong>();
        }

        /// <summary>
        /// Looks up one group by its long groupId in the query, sent by GET, and deserializes a
        /// PSContactGroup.
        /// </summary>
        public static PSContactGroup getContactGroup(ServiceClient client, long groupId, OnReadyStateChangeListener listener)
        {
            ServiceResponse response;
            ServiceQueryParams queryParams = new ServiceQueryParams();
            queryParams.Add("groupId", groupId);
            ServiceRequest request = client.OpenRequest(new Uri("ContactsService/getContactGroup", UriKind.Relative), queryParams);
            (response = request.Send("GET", listener)).EnsureResponseIsSuccessful();
            return response.Content.ReadAsXmlSerializable<PSContactGroup>();
        }

        /// <summary>
        /// Needs the account pair and the mappingId together, in the same order as
        /// addContentToMapping, and returns the mapping as a GroupInfo.
        /// </summary>
        public static GroupInfo getMapping(ServiceClient client, string accountName, string accountType, long mappingId, OnReadyStateChangeListener listener)
        {
            ServiceResponse response;
            ServiceQueryParams queryParams = new ServiceQueryParams();
            queryParams.Add("accountName", accountName);
            queryParams.Add("accountType", accountType);
            queryParams.Add("mappingId", mappingId);
            ServiceRequest request = client.OpenRequest(new Uri("ContactsService/getMapping", UriKind.Relative), queryParams);
            (response = request.Send("GET", listener)).EnsureResponseIsSuccessful();
            return response.Content.ReadAsXmlSerializable<GroupInfo>();
        }

        /// <summary>
        /// Returns metadata records for an account's raw contacts as
        /// CollectionOfPSRawContactMetaData, in the same result type getRawContactMetaDatasInGroup
        /// uses for one group.
        /// </summary>
        public static CollectionOfPSRawContactMetaData getMetaDataOfRawContacts(ServiceClient client, string accountName, string accountType, OnReadyStateChangeListener listener)
        {
            ServiceResponse response;
            ServiceQueryParams queryParams = new ServiceQueryParams();
            queryParams.Add("accountName", accountName);
            queryParams.Add("accountType", accountType);
            ServiceRequest request = client.OpenRequest(new Uri("ContactsService/getMetaDataOfRawContacts", UriKind.Relative), queryParams);
            (response = request.Send("GET", listener)).EnsureResponseIsSuccessful();
            return response.Content.ReadAsXmlSerializable<CollectionOfPSRawContactMetaData>();
        }

        /// <summary>
        /// The bIncludingMetadata flag is added to the query beside contactId; the flag is the only
        /// thing that varies the request for a given contact.
        /// </summary>
        public static PSRawContact getRawContact(ServiceClient client, long contactId, bool bIncludingMetadata, OnReadyStateChangeListener listener)
        {
            ServiceResponse response;
            ServiceQueryParams queryParams = new ServiceQueryParams();
            queryParams.Add("contactId", contactId);
            // The query key keeps the parameter's exact spelling, leading "b" included.
            queryParams.Add("bIncludingMetadata", bIncludingMetadata);
            ServiceRequest request = client.OpenRequest(new Uri("ContactsService/getRawContact", UriKind.Relative), queryParams);
            (response = request.Send("GET", listener)).EnsureResponseIsSuccessful();
            return response.Content.ReadAsXmlSerializable<PSRawContact>();
        }

        /// <summary>
        /// Group-scoped counterpart of getMetaDataOfRawContacts, keyed by groupId instead of the
        /// account pair.
        /// </summary>
        public static CollectionOfPSRawContactMetaData getRawContactMetaDatasInGroup(ServiceClient client, long groupId, OnReadyStateChangeListener listener)
        {
            ServiceResponse response;
            ServiceQueryParams queryParams = new ServiceQueryParams();
            queryParams.Add("groupId", groupId);
            ServiceRequest request = client.OpenRequest(new Uri("ContactsService/getRawContactMetaDatasInGroup", UriKind.Relative), queryParams);
            (response = request.Send("GET", listener)).EnsureResponseIsSuccessful();
            return response.Content.ReadAsXmlSerializable<CollectionOfPSRawContactMetaData>();
        }

        /// <summary>
        /// Combines the group key of getRawContactMetaDatasInGroup with the metadata flag of
        /// getRawContact and returns full contacts as a collection.
        /// </summary>
        public static CollectionOfPSRawContact getRawContactsInGroup(ServiceClient client, long groupId, bool bIncludingMetadata, OnReadyStateChangeListener listener)
        {
            ServiceResponse response;
            ServiceQueryParams queryParams = new ServiceQueryParams();
            queryParams.Add("groupId", groupId);
            queryParams.Add("bIncludingMetadata", bIncludingMetadata);
            ServiceRequest request = client.OpenRequest(new Uri("ContactsService/getRawContactsInGroup", UriKind.Relative), queryParams);
            (response = request.Send("GET", listener)).EnsureResponseIsSuccessful();
            return response.Content.ReadAsXmlSerializable<CollectionOfPSRawContact>();
        }

        /// <summary>
        /// Parameterless GET whose XML reply is read into a syncAccountType.
        /// </summary>
        public static syncAccountType getSyncAccountType(ServiceClient client, OnReadyStateChangeListener listener)
        {
            ServiceResponse response;
            ServiceQueryParams queryParams = new ServiceQueryParams();
            ServiceRequest request = client.OpenRequest(new Uri("ContactsService/getSyncAccountType", UriKind.Relative), queryParams);
            (response = request.Send("GET", listener)).EnsureResponseIsSuccessful();
            return response.Content.ReadAsXmlSerializable<syncAccountType>();
        }

        /// <summary>
        /// Read counterpart of addSyncControl, updateSyncControl and deleteSyncControl, taking the
        /// same account pair and returning the stored items.
        /// </summary>
        public static CollectionOfSyncControlItem getSyncControl(ServiceClient client, string accountName, string accountType, OnReadyStateChangeListener listener)
        {
            ServiceResponse response;
            ServiceQueryParams queryParams = new ServiceQueryParams();
            queryParams.Add("accountName", accountName);
            queryParams.Add("accountType", accountType);
            ServiceRequest request = client.OpenRequest(new Uri("ContactsService/getSyncControl", UriKind.Relative), queryParams);
            (response = request.Send("GET", listener)).EnsureResponseIsSuccessful();
            return response.Content.ReadAsXmlSerializable<CollectionOfSyncControlItem>();
        }

        /// <summary>
        /// Goes out as POST with all three values in the query and no body; clearContacts is sent
        /// as given, and the outcome comes back as a preparationResult.
        /// </summary>
        public static preparationResult prepareForSyncing(ServiceClient client, string accountName, string accountType, bool clearContacts, OnReadyStateChangeListener listener)
        {
            ServiceResponse response;
            ServiceQueryParams queryParams = new ServiceQueryParams();
            queryParams.Add("accountName", accountName);
            queryParams.Add("accountType", accountType);
            queryParams.Add("clearContacts", clearContacts);
            ServiceRequest request = client.OpenRequest(new Uri("ContactsService/prepareForSyncing", UriKind.Relative), queryParams);
            (response = request.Send("POST", listener)).EnsureResponseIsSuccessful();
            return response.Content.ReadAsXmlSerializable<preparationResult>();
        }

        /// <summary>
        /// The query key is "ContactGroupID" with that capitalisation, unlike the "groupId" key
        /// used by getContactGroup, so the two keys are not interchangeable.
        /// </summary>
        public static lastVersionOfContactGroup removeContactGroup(ServiceClient client, long ContactGroupID, OnReadyStateChangeListener listener)
        {
            ServiceResponse response;
            ServiceQueryParams queryParams = new ServiceQueryParams();
            queryParams.Add("ContactGroupID", ContactGroupID);
            ServiceRequest request = client.OpenRequest(new Uri("ContactsService/removeContactGroup", UriKind.Relative), queryParams);
            (response = request.Send("POST", listener)).EnsureResponseIsSuccessful();
            // The reply is deserialized as lastVersionOfContactGroup rather than as the removed
            // group.
            return response.Content.ReadAsXmlSerializable<lastVersionOfContactGroup>();
        }

        /// <summary>
        /// Same three query values as getMapping, but sent by POST and read into a
        /// RemoveMappingResult.
        /// </summary>
        public static RemoveMappingResult removeMapping(ServiceClient client, string accountName, string accountType, long mappingId, OnReadyStateChangeListener listener)
        {
            ServiceResponse response;
            ServiceQueryParams queryParams = new ServiceQueryParams();
            queryParams.Add("accountName", accountName);
            queryParams.Add("accountType", accountType);
            queryParams.Add("mappingId", mappingId);
            ServiceRequest request = client.OpenRequest(new Uri("ContactsService/removeMapping", UriKind.Relative), queryParams);
            (response = request.Send("POST", listener)).EnsureResponseIsSuccessful();
            return response.Content.ReadAsXmlSerializable<RemoveMappingResult>();
        }

        /// <summary>
        /// Shares its parameters with removeMapping but targets a different path and returns a
        /// RemoveContentResult.
        /// </summary>
        public static RemoveContentResult removeMappingContents(ServiceClient client, string accountName, string accountType, long mappingId, OnReadyStateChangeListener listener)
        {
            ServiceResponse response;
            ServiceQueryParams queryParams = new ServiceQueryParams();
            queryParams.Add("accountName", accountName);
            queryParams.Add("accountType", accountType);
            queryParams.Add("mappingId", mappingId);
            ServiceRequest request = client.OpenRequest(new Uri("ContactsService/removeMappingContents", UriKind.Relative), queryParams);
            (response = request.Send("POST", listener)).EnsureResponseIsSuccessful();
            return response.Content.ReadAsXmlSerializable<RemoveContentResult>();
        }

        /// <summary>
        /// Removes a single contact by rawContactId passed in the query; the batch form
        /// removeRawContacts sends its IDs in the body instead.
        /// </summary>
        public static removeRawContactRetval removeRawContact(ServiceClient client, long rawContactId, OnReadyStateChangeListener listener)
        {
            ServiceResponse response;
            ServiceQueryParams queryParams = new ServiceQueryParams();
            queryParams.Add("rawContactId", rawContactId);
            ServiceRequest request = client.OpenRequest(new Uri("ContactsService/removeRawContact", UriKind.Relative), queryParams);
            (response = request.Send("POST", listener)).EnsureResponseIsSuccessful();
            return response.Content.ReadAsXmlSerializable<removeRawContactRetval>();
        }

        /// <summary>
        /// The IDs travel as an ArrayOflong body with no query values, and the reply is read as
        /// countOfDeletedRawContacts.
        /// </summary>
        public static countOfDeletedRawContacts removeRawContacts(ServiceClient client, ArrayOflong body, OnReadyStateChangeListener listener)
        {
            ServiceResponse response;
            ServiceQueryParams queryParams = new ServiceQueryParams();
            ServiceRequest request = client.OpenRequest(new Uri("ContactsService/removeRawContacts", UriKind.Relative), queryParams);
            request.AddRequestBody<ArrayOflong>("body", body);
            (response = request.Send("POST", listener)).EnsureResponseIsSuccessful();
            return response.Content.ReadAsXmlSerializable<countOfDeletedRawContacts>();
        }

        /// <summary>
        /// Returns the reply as plain text, whereas addContactGroup, which sends the same body
        /// type, deserializes its reply into a group.
        /// </summary>
        public static string updateContactGroup(ServiceClient client, PSContactGroup body, OnReadyStateChangeListener listener)
        {
            ServiceResponse response;
            ServiceQueryParams queryParams = new ServiceQueryParams();
            ServiceRequest request = client.OpenRequest(new Uri("ContactsService/updateContactGroup", UriKind.Relative), queryParams);
            request.AddRequestBody<PSContactGroup>("body", body);
            (response = request.Send("POST", listener)).EnsureResponseIsSuccessful();
            return response.Content.ReadAsString();
        }

        /// <summary>
        /// The fullUpdate flag goes in the query and the contact in the body; the reply is read as
        /// lastVersionOfContact.
        /// </summary>
        public static lastVersionOfContact updateRawContact(ServiceClient client, bool fullUpdate, PSRawContact body, OnReadyStateChangeListener listener)
        {
            ServiceResponse response;
            ServiceQueryParams queryParams = new ServiceQueryParams();
            queryParams.Add("fullUpdate", fullUpdate);
            ServiceRequest request = client.OpenRequest(new Uri("ContactsService/updateRawContact", UriKind.Relative), queryParams);
            request.AddRequestBody<PSRawContact>("body", body);
            (response = request.Send("POST", listener)).EnsureResponseIsSuccessful();
            return response.Content.ReadAsXmlSerializable<lastVersionOfContact>();
        }

        /// <summary>
        /// Batch form of updateRawContact with the same fullUpdate flag applied to the whole
        /// collection; the reply is an ArrayOfString rather than per-contact version objects.
        /// </summary>
        public static ArrayOfString updateRawContacts(ServiceClient client, bool fullUpdate, CollectionOfPSRawContact body, OnReadyStateChangeListener listener)
        {
            ServiceResponse response;
            ServiceQueryParams queryParams = new ServiceQueryParams();
            queryParams.Add("fullUpdate", fullUpdate);
            ServiceRequest request = client.OpenRequest(new Uri("ContactsService/updateRawContacts", UriKind.Relative), queryParams);
            request.AddRequestBody<CollectionOfPSRawContact>("body", body);
            (response = request.Send("POST", listener)).EnsureResponseIsSuccessful();
            return response.Content.ReadAsXmlSerializable<ArrayOfString>();
        }

        /// <summary>
        /// Same request shape as addSyncControl, with the account pair in the query and items in
        /// the body, and the response closed after the check; only the path differs.
        /// </summary>
        public static void updateSyncControl(ServiceClient client, string accountName, string accountType, ArrayOfSyncControlItem body, OnReadyStateChangeListener listener)
        {
            ServiceResponse response;
            ServiceQueryParams queryParams = new ServiceQueryParams();
            queryParams.Add("accountName", accountName);
            queryParams.Add("accountType", accountType);
            ServiceRequest request = client.OpenRequest(new Uri("ContactsService/updateSyncControl", UriKind.Relative), queryParams);
            request.AddRequestBody<ArrayOfSyncControlItem>("body", body);
            (response = request.Send("POST", listener)).EnsureResponseIsSuccessful();
            response.Close();
        }

        /// <summary>
        /// The host argument is not a query value but a request header, and the path "service.wadl"
        /// uses a dot where the method name uses an underscore.
        /// </summary>
        public static string service_wadl(ServiceClient client, string host, OnReadyStateChangeListener listener)
        {
            ServiceResponse response;
            ServiceQueryParams queryParams = new ServiceQueryParams();
            ServiceRequest request = client.OpenRequest(new Uri("ContactsService/service.wadl", UriKind.Relative), queryParams);
            // The header is set after OpenRequest and before Send, so it is part of the request
            // that goes out.
            request.AddRequestHeader("host", host);
            (response = request.Send("GET", listener)).EnsureResponseIsSuccessful();
            // The description is returned as the raw reply string without parsing.
            return response.Content.ReadAsString();
        }
    }
}
