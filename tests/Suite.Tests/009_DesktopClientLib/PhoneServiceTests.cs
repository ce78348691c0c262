/*
 * Drives the FileService and ContactsService client calls against PhoneServiceStandIn and checks
 * both sides: the request each call sends and how the XML answer, or an error status, comes back
 * to the caller.
 */
using System.Linq;
using DesktopClientLib.ServiceHttpClient;
using DesktopClientLib.Services;
using Xunit;

namespace Suite.Tests.P009
{
    public class PhoneServiceTests
    {
        /// <summary>
        /// The services' XML namespace, set on each answer's root element.
        /// </summary>
        const string Ns = " xmlns=\"urn:android.ellemex.com:xsd\"";

        [Fact]
        public void FileServiceListsTheFolderItIsAskedFor()
        {
            using (var phone = new PhoneServiceStandIn())
            {
                phone.Answer("FileService/browseByPath", 200, "<File" + Ns + "><name>DCIM</name><files>"
                    + "<File><name>Camera</name><attributes><isDirectory>true</isDirectory></attributes></File>"
                    + "<File><name>a b.jpg</name><attributes><length>1234</length><isExists>true</isExists></attributes></File>"
                    + "</files></File>");
                File folder = FileService.browseByPath(new ServiceClient(phone.BaseUri), "/sdcard/DCIM & co", null);

                // The whole path travels as one percent-encoded query value, "/" as %2F, space as
                // %20 and "&" as %26, so the ampersand does not split the query.
                Assert.Equal("GET FileService/browseByPath?path=%2Fsdcard%2FDCIM%20%26%20co", phone.Requests.Single());
                Assert.Equal(new[] { "Camera", "a b.jpg" }, folder.files.Select(f => f.name));
                Assert.True(folder.files[0].attributes.isDirectory && folder.files[0].attributes.isDirectorySpecified);
                // The second file has no isDirectory element, so its isDirectorySpecified flag
                // stays false, while the first file's element sets both flags.
                Assert.False(folder.files[1].attributes.isDirectorySpecified);
                Assert.Equal(1234, folder.files[1].attributes.length);
            }
        }

        [Fact]
        public void ContactsServiceReadsTheContactsOfAGroup()
        {
            using (var phone = new PhoneServiceStandIn())
            {
                phone.Answer("ContactsService/getRawContactsInGroup", 200, "<rawContacts" + Ns + ">"
                    + "<PSRawContact><phones><PSPhone><sNumber>+49 30 1234</sNumber></PSPhone></phones>"
                    + "<structuredName><sDisplayName>Ada Lovelace</sDisplayName></structuredName></PSRawContact>"
                    + "<PSRawContact><structuredName><sDisplayName>Alan Turing</sDisplayName></structuredName></PSRawContact>"
                    + "</rawContacts>");
                CollectionOfPSRawContact contacts = ContactsService.getRawContactsInGroup(new ServiceClient(phone.BaseUri), 7, true, null);

                // Both arguments appear as query values in parameter order, the boolean written as
                // "true".
                Assert.Equal("GET ContactsService/getRawContactsInGroup?groupId=7&bIncludingMetadata=true", phone.Requests.Single());
                Assert.Equal(new[] { "Ada Lovelace", "Alan Turing" }, contacts.PSRawContact.Select(c => c.structuredName.sDisplayName));
                Assert.Equal("+49 30 1234", contacts.PSRawContact[0].phones[0].sNumber);
            }
        }

        [Fact]
        public void AnErrorAnswerReachesTheCallerAsServiceClientException()
        {
            using (var phone = new PhoneServiceStandIn())
            {
                var client = new ServiceClient(phone.BaseUri);
                // Both statuses, 500 with a body and 403 with none, surface as
                // ServiceClientException.
                phone.Answer("FileService/delete", 500, "disk busy");
                phone.Answer("ContactsService/addRawContact", 403, "");
                Assert.Throws<ServiceClientException>(() => FileService.delete(client, "/sdcard/x", null));
                var contact = new PSRawContact { structuredName = new PSStructuredName { sDisplayName = "Grace" } };
                Assert.Throws<ServiceClientException>(() => ContactsService.addRawContact(client, contact, null));

                // The contact went as the XML part "body" of a POST.
                string post = phone.Requests.Last();
                Assert.StartsWith("POST ContactsService/addRawContact\n", post);
                Assert.Contains("name=\"body\"", post);
                Assert.Contains("<sDisplayName>Grace</sDisplayName>", post);
            }
        }

        [Fact]
        public void AnAnswerThatIsNotTheAskedXmlReachesTheCallerAsAnError()
        {
            using (var phone = new PhoneServiceStandIn())
            {
                phone.Answer("ContactsService/getRawContactsInGroup", 200, "<html><body>busy</body></html>");
                // The status is 200, but the root element is not the one the call deserializes, so
                // the call throws InvalidOperationException instead of returning a result.
                Assert.Throws<System.InvalidOperationException>(() => ContactsService.getRawContactsInGroup(new ServiceClient(phone.BaseUri), 7, true, null));
            }
        }

        [Fact]
        public void AStreamSeekFromTheEndReadsTheTailOfTheFile()
        {
            using (var phone = new PhoneServiceStandIn())
            {
                phone.Answer("FileService/getFileAttibutes", 200, "<FileAttributes" + Ns + "><length>1000</length><isExists>true</isExists></FileAttributes>");
                phone.Answer("FileService/read", 200, "TAIL");
                // Seeking from the end needs the file's length, which the getFileAttibutes answer
                // gives as 1000; a seek of -4 then lands at 996.
                var stream = new ComStreamWrapper(new ServiceClient(phone.BaseUri), "/sdcard/a.mp3");
                stream.Seek(-4, (int)STREAM_SEEK.END, System.IntPtr.Zero);
                stream.Read(new byte[4], 4, System.IntPtr.Zero);

                // Reading 4 bytes from 996 asks the read path for offset=996 and limit=4; the last
                // request must be this read.
                Assert.Equal("GET FileService/read?path=%2Fsdcard%2Fa.mp3&offset=996&limit=4", phone.Requests.Last());
            }
        }
    }
}
