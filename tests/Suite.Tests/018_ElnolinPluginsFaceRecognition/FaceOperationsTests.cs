/*
 * Exercises face storage through FaceOperations against the shared local media library. Each test
 * adds a fresh picture row with AddPhoto and feeds made-up scanner results to ProcessFaceDetected
 * through Detect. It then drives matching, naming, confirming and deleting, and reads the rows
 * back inside LocalLibrary.Invoke to check them. New Guids and person names with a Guid suffix
 * keep the tests apart although they share one library. The first test also records the
 * FaceChanged notices in the order they arrive, and removes its handler in finally because the
 * event is static.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Ellemex.Framework.MediaLibrary;
using Elnolin.Plugin.FaceScannerLib;
using Elnolin.Plugins.FaceRecognition.Helpers;
using Xunit;
using Face = Elnolin.Plugin.FaceScannerLib.Face;
using File = Ellemex.Framework.MediaLibrary.File;

namespace Suite.Tests.P018
{
    public class FaceOperationsTests
    {
        /// <summary>
        /// Saves the picture row at once, so the returned File has the PKFile that the face rows
        /// and later lookups refer to.
        /// </summary>
        private static File AddPhoto()
        {
            var photo = File.CreateFile(0, 0, "p018", ".jpg", 3, DateTime.Now, DateTime.Now, "Picture", null, Guid.NewGuid().ToString(), DateTime.Now);
            MediaLibraries.LocalLibrary.Invoke(library => { library.Entities.AddToFile(photo); library.Save(); });
            return photo;
        }

        private static long[] Detect(File photo, int count)
        {
            // Builds count faces with new Guids, set side by side: face i starts at PosX = i * 50
            // and is 40 wide, so for count 2 the boxes cover 0 to 40 and 50 to 90.
            var faces = Enumerable.Range(0, count).Select(i => new Face { Guid = Guid.NewGuid().ToString(), Location = new FaceLocation { PosX = i * 50, Width = 40, Height = 40 } }).ToList();
            Assert.True(FaceOperations.ProcessFaceDetected(new Photo(photo), new FaceDetectedEventArgs { DetectedFaces = faces }));
            // Finds each stored face by its scanner Guid, so the keys come back in the order of
            // the faces list and keys[0] is the face at PosX 0; Single fails the test if a Guid
            // has no row or more than one.
            return MediaLibraries.LocalLibrary.Invoke(library => faces.Select(f => library.Entities.Face.Single(row => row.Guid == f.Guid).PKFace).ToArray());
        }

        // What the scanner reports is stored: two faces found alike become one unnamed person;
        // naming it confirms both, and the named person is found again with its two faces.
        [Fact]
        public void PersonWithTwoFacesIsStoredAndFoundAgain()
        {
            var photo = AddPhoto();
            // Collects only the ChangedType of each FaceChanged notice, for the ordered comparison
            // at the end of the test.
            var changes = new List<FaceDataChangedType>();
            EventHandler<FaceDataChangedEventArgs> onFace = (s, e) => changes.Add(e.ChangedType);
            FaceOperations.FaceChanged += onFace;
            try
            {
                var keys = Detect(photo, 2);
                // The first face is saved with no match (target -1, score 0), then the second is
                // matched to the first with 0.9; the person is read from the second face, and the
                // assertions below expect both faces to share it.
                Assert.True(FaceOperations.SaveFaceMatches(keys[0], -1, 0));
                Assert.True(FaceOperations.SaveFaceMatches(keys[1], keys[0], 0.9));
                long personKey = MediaLibraries.LocalLibrary.Invoke(library => library.Entities.Face.Single(f => f.PKFace == keys[1]).FKPerson);
                string name = "Anna " + Guid.NewGuid().ToString("N");
                FaceOperations.RenamePerson(personKey, name);

                MediaLibraries.LocalLibrary.Invoke(library =>
                {
                    var person = library.Entities.Person.Single(p => p.PersonName == name);
                    var faces = library.Entities.Face.Where(f => f.FKPerson == person.PKPerson).ToList();
                    // Both key lists are sorted, so the comparison does not depend on the order in
                    // which the library returns the face rows.
                    Assert.Equal(keys.OrderBy(k => k), faces.Select(f => f.PKFace).OrderBy(k => k));
                    Assert.All(faces, f => Assert.Equal(FaceState.Confirmed, f.State));
                    Assert.Contains(person.FKKeyFace, keys);
                    // The picture itself is expected to be marked as face-detected after
                    // ProcessFaceDetected stored its faces.
                    Assert.True(File.GetFile(library.Entities, photo.PKFile).IsFaceDetected);
                });
                // Exactly these four notices in this order are expected, so an extra, missing or
                // reordered notice from any call above fails the test.
                Assert.Equal(new List<FaceDataChangedType> { FaceDataChangedType.FaceCreated, FaceDataChangedType.FaceModified, FaceDataChangedType.FaceModified, FaceDataChangedType.UnnamedFaceNamed }, changes);
            }
            finally
            {
                // FaceChanged is static, so the handler is removed even when an assertion throws;
                // otherwise it would go on collecting notices from later tests.
                FaceOperations.FaceChanged -= onFace;
            }
        }

        // A face matching a named person is only suggested for it; confirming makes it the
        // person's; deleting the person leaves its faces to no one.
        [Fact]
        public void MatchIsSuggestedUntilConfirmedAndDeletingPersonFreesFaces()
        {
            var keys = Detect(AddPhoto(), 2);
            // The first face is saved without a match, and its person is then given a unique name,
            // so the second face is matched to a named person.
            FaceOperations.SaveFaceMatches(keys[0], -1, 0);
            long personKey = MediaLibraries.LocalLibrary.Invoke(library => library.Entities.Face.Single(f => f.PKFace == keys[0]).FKPerson);
            FaceOperations.RenamePerson(personKey, "Ben " + Guid.NewGuid().ToString("N"));
            FaceOperations.SaveFaceMatches(keys[1], keys[0], 0.8);
            // Each call reads the row in a fresh Invoke, so every assertion sees the state left by
            // the last operation.
            Func<long, Ellemex.Framework.MediaLibrary.Face> row = key => MediaLibraries.LocalLibrary.Invoke(library => library.Entities.Face.Single(f => f.PKFace == key));
            Assert.Equal(FaceState.Suggested, row(keys[1]).State);
            Assert.Equal(personKey, row(keys[1]).FKPerson);

            FaceOperations.ConfirmFace(keys[1], personKey);
            Assert.Equal(FaceState.Confirmed, row(keys[1]).State);

            FaceOperations.DeletePerson(personKey);
            Assert.False(MediaLibraries.LocalLibrary.Invoke(library => library.Entities.Person.Any(p => p.PKPerson == personKey)));
            // -1 is what both faces are expected to hold in FKPerson once their person is deleted.
            Assert.All(keys, key => Assert.Equal(-1, row(key).FKPerson));
        }

        // A photo the scanner cancelled is not stored; a match for a face that is gone is no error.
        [Fact]
        public void CancelledPhotoAndVanishedFaceChangeNothing()
        {
            var photo = AddPhoto();
            var faces = new[] { new Face { Guid = Guid.NewGuid().ToString(), Location = new FaceLocation { Width = 40, Height = 40 } } };
            // The call is still expected to return true, although IsCanceled leads to nothing
            // being stored.
            Assert.True(FaceOperations.ProcessFaceDetected(new Photo(photo) { IsCanceled = true }, new FaceDetectedEventArgs { DetectedFaces = faces }));
            MediaLibraries.LocalLibrary.Invoke(library =>
            {
                Assert.False(library.Entities.Face.Any(f => f.FKFile == photo.PKFile));
                Assert.False(File.GetFile(library.Entities, photo.PKFile).IsFaceDetected);
            });
            // long.MaxValue is a face key that no row has, and the call is expected to succeed
            // anyway.
            Assert.True(FaceOperations.SaveFaceMatches(long.MaxValue, -1, 0));
        }

        // The face recognition licence gate stays closed with the licence stand-in.
        [Fact]
        public void FaceRecognitionIsNotLicensed()
        {
            // Both the check method and the property must report false.
            Assert.False(FaceLicenseHelper.CheckFaceRecognitionLicense());
            Assert.False(FaceLicenseHelper.IsFaceRecognitionLicensed);
        }
    }
}
