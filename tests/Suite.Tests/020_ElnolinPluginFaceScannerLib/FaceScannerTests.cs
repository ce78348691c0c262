/*
 * Runs the singleton FaceScanner where its native face engine is missing and checks that it fails
 * without throwing. The test writes a three-byte a.jpg into a new temp folder and registers it as
 * a library picture. It subscribes to the scanner's three events before Initialize, so no notice
 * is missed. The test waits for InitializeFinished by polling the result, and for a forced
 * detection by counting ScanEnded. The finally block unsubscribes, shuts the scanner down and
 * removes both the library row and the folder, because the scanner instance and the library stay
 * alive after the test.
 */
using System;
using System.IO;
using System.Threading;
using Ellemex.Framework.MediaLibrary;
using Elnolin.Plugin.FaceScannerLib;
using Xunit;
using File = Ellemex.Framework.MediaLibrary.File;

namespace Suite.Tests.P020
{
    public class FaceScannerTests
    {
        // Without the native face engine Initialize reports Error, and a forced detection of a
        // library photo ends without faces and without an exception.
        [Fact]
        public void WithoutEngineInitializeFailsAndDetectionIsRefused()
        {
            // root ends with a directory separator, so root + "img", root + "fir" and root +
            // "a.jpg" all lie inside it.
            var root = Path.Combine(Path.GetTempPath(), "p020-" + Guid.NewGuid().ToString("N")) + Path.DirectorySeparatorChar;
            var settings = new FaceScannerSettings { FaceImageFolderPath = root + "img", FaceIdentifyFolderPath = root + "fir" };
            Directory.CreateDirectory(root);
            System.IO.File.WriteAllBytes(root + "a.jpg", new byte[] { 1, 2, 3 });
            var photo = File.CreateFile(0, 0, "a", ".jpg", 3, DateTime.Now, DateTime.Now, "Picture", null, Guid.NewGuid().ToString(), DateTime.Now);
            // Points the picture row at root through its folder, with an empty drive name.
            photo.Folder = new Folder { FolderName = root, Drive = new Drive { DriveName = "" } };
            MediaLibraries.LocalLibrary.Invoke(library => { library.Entities.AddToFile(photo); library.Save(); });

            InitializeResultType? result = null;
            int detected = 0, ended = 0;
            EventHandler<InitializeFinishedEventArgs> onInit = (s, e) => result = e.ResultType;
            // Counters are raised with Interlocked because the scanner may raise its events on
            // threads of its own.
            EventHandler<FaceDetectedEventArgs> onFace = (s, e) => Interlocked.Increment(ref detected);
            EventHandler onEnded = (s, e) => Interlocked.Increment(ref ended);
            var scanner = FaceScanner.Instance;
            scanner.InitializeFinished += onInit;
            scanner.FaceDetected += onFace;
            scanner.ScanEnded += onEnded;
            try
            {
                scanner.Initialize(settings);
                // SpinUntil gives up after 10 seconds and returns false, so a scanner that never
                // reports turns into a test failure instead of a hang.
                Assert.True(SpinWait.SpinUntil(() => result != null, 10000));
                Assert.Equal(InitializeResultType.Error, result);
                // The identify folder is expected to exist even though Initialize reported Error.
                Assert.True(Directory.Exists(settings.FaceIdentifyFolderPath));

                scanner.ForceDetectFaceFromPhoto(photo.PKFile, false);
                // Two ScanEnded notices are awaited, for up to 60 seconds, before the face count
                // is checked.
                Assert.True(SpinWait.SpinUntil(() => ended >= 2, 60000));
                Assert.Equal(0, detected);
            }
            finally
            {
                scanner.InitializeFinished -= onInit;
                scanner.FaceDetected -= onFace;
                scanner.ScanEnded -= onEnded;
                scanner.Shutdown();
                MediaLibraries.LocalLibrary.Invoke(library => { library.Entities.DeleteObject(photo); library.Save(); });
                Directory.Delete(root, true);
            }
        }
    }
}
