/*
 * Tests thumbnail storage at two levels. The first two tests build the internal one-size store by
 * reflection and drive it through Call, which invokes non-public members and rethrows their real
 * exceptions. In those tests, Put and Get store and read raw bytes under one fixed time. The later
 * tests use the library's composed provider on a generated 640x480 JPEG. They cover extraction, a
 * read from the store after the source is gone, two open streams at once, and restamping of stored
 * thumbnails.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Reflection;
using System.Runtime.Serialization;
using Ellemex.Framework.GlobalThumbnailProvider;
using Ellemex.Framework.SmmBasics;
using Ellemex.Framework.SmmContracts;
using Xunit;
using Library = Ellemex.Framework.MediaLibrary.MediaLibrary;

namespace Suite.Tests.P039
{
    public class ThumbnailStoreTests
    {
        static readonly DateTime Time = new DateTime(2020, 1, 2, 3, 4, 5, DateTimeKind.Utc);

        // The one-size store is internal: built by reflection through its test constructor, with
        // the part's own change-index source, which that constructor leaves unset.
        static object NewStore(string file)
        {
            // The binding flags let Activator reach the non-public constructor that takes the
            // store's file and the value 1000.
            var type = typeof(ThumbnailStreamProvider).Assembly.GetType("Ellemex.Framework.GlobalThumbnailProvider.ThumbnailStreamProviderOneSize");
            var store = Activator.CreateInstance(type, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, new object[] { file, 1000 }, null);
            // GetUninitializedObject runs no constructor, so this provider carries only default
            // field values.
            type.GetField("lastChangeIndexProvider", BindingFlags.Instance | BindingFlags.NonPublic)
                .SetValue(store, FormatterServices.GetUninitializedObject(typeof(ThumbnailStreamProvider)));
            return store;
        }

        static object Call(object store, string name, params object[] args)
        {
            // Unwrapping TargetInvocationException lets Assert.Throws see
            // ThumbnailProviderException itself instead of the reflection wrapper.
            try { return store.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).Invoke(store, args); }
            catch (TargetInvocationException e) { throw e.InnerException; }
        }

        static void Put(object store, MediaObjectId id, byte[] data) => Call(store, "PutThumbnail", id, Time, new MemoryStream(data));

        static byte[] Get(object store, MediaObjectId id)
        {
            // ThumbnailSize.None with DoNotCreate asks only for what is stored. A missing entry
            // comes back as a null stream and so as null here.
            var query = new ThumbnailQuery(id, Time, ThumbnailSize.None, GmdsUpdate.Lazy, ThumbnailExtraction.DoNotCreate);
            var s = (Stream)Call(store, "GetThumbnailStream", query);
            // The cast relies on the store handing back its data as a MemoryStream.
            return s == null ? null : ((MemoryStream)s).ToArray();
        }

        static string TempFile() => Path.Combine(Path.GetTempPath(), "p039-" + Guid.NewGuid().ToString("N"));

        [Fact]
        public void ThumbnailsAreStoredReadBackReplacedRenamedAndDeleted()
        {
            string file = TempFile();
            var a = new MediaObjectId(1, "a.jpg");
            var b = new MediaObjectId(1, "b.jpg");
            var c = new MediaObjectId(2, "c.jpg");
            var store = NewStore(file);
            Put(store, a, new byte[] { 1, 2, 3 });
            Put(store, b, new byte[] { 4, 5, 6, 7 });
            Assert.Equal(new byte[] { 1, 2, 3 }, Get(store, a));
            Assert.Equal(new byte[] { 4, 5, 6, 7 }, Get(store, b));
            // The data bytes, 3 + 4 = 7, plus two 4-byte prefixes, 8, give a 15-byte file.
            Assert.Equal(7 + 8, new FileInfo(file).Length);   // each thumbnail behind a 4-byte hash prefix

            // Replacing a with a shorter value must leave b's bytes intact.
            Put(store, a, new byte[] { 9, 9 });
            Assert.Equal(new byte[] { 9, 9 }, Get(store, a));
            Assert.Equal(new byte[] { 4, 5, 6, 7 }, Get(store, b));

            // Rename moves a to c under another folder id, 1 to 2, and the old id then finds
            // nothing.
            Call(store, "Rename", a, c);
            Assert.Null(Get(store, a));
            Assert.Equal(new byte[] { 9, 9 }, Get(store, c));

            // Deleting b leaves c readable, and the store is disposed before its file is removed.
            Call(store, "Delete", b, true);
            Assert.Null(Get(store, b));
            Assert.Equal(new byte[] { 9, 9 }, Get(store, c));
            ((IDisposable)store).Dispose();
            File.Delete(file);
        }

        [Fact]
        public void OversizedThumbnailThatCannotBeReducedIsRejectedAndTheStoredOneKept()
        {
            string file = TempFile();
            var a = new MediaObjectId(1, "a.jpg");
            var store = NewStore(file);
            Put(store, a, new byte[] { 1, 2, 3 });
            // Above 65500 bytes a thumbnail is reduced first; a store without a size has no smaller size.
            Assert.Throws<ThumbnailProviderException>(() => Put(store, a, new byte[70000]));
            // The rejected put leaves the earlier three bytes in place.
            Assert.Equal(new byte[] { 1, 2, 3 }, Get(store, a));
            ((IDisposable)store).Dispose();
            File.Delete(file);
        }

        static string NewPicture()
        {
            string file = Path.Combine(Path.GetTempPath(), "p039-" + Guid.NewGuid().ToString("N") + ".jpg");
            // A blank bitmap is enough, because only the size of what comes back is checked.
            using (var picture = new Bitmap(640, 480))
                picture.Save(file, ImageFormat.Jpeg);
            return file;
        }

        static Size SizeOf(Stream thumbnail)
        {
            // The stream is disposed here, so callers hand over a stream they no longer use.
            using (thumbnail)
            using (var image = Image.FromStream(thumbnail))
                return image.Size;
        }

        // The shared stream provider (as the library composes it) extracts a picture's thumbnail,
        // stores it and reads it back from its store without extracting again.
        [Fact]
        public void PictureThumbnailIsExtractedStoredAndReadBack()
        {
            string file = NewPicture();
            var id = Library.ObjectIdPathMapper.GetObjectId(new MediaPath(new Uri(file)));
            DateTime time = File.GetLastWriteTimeUtc(file);
            var provider = Library.GlobalThumbnailProvider;
            // This first query may extract and store the thumbnail. The 640x480 picture comes back
            // as 320x240 for the large size, keeping its 4:3 shape.
            Assert.Equal(new Size(320, 240), SizeOf(provider.GetThumbnailStream(new ThumbnailQuery(id, time, ThumbnailSize.Large, GmdsUpdate.Immediate, ThumbnailExtraction.None))));
            // With the source deleted and DoNotCreate set below, the matching size shows the
            // thumbnail came from the store.
            File.Delete(file);
            Assert.Equal(new Size(320, 240), SizeOf(provider.GetThumbnailStream(new ThumbnailQuery(id, time, ThumbnailSize.Large, GmdsUpdate.Immediate, ThumbnailExtraction.DoNotCreate))));
        }

        [Fact]
        public void AThumbnailStreamCanBeOpenedAgainWhileTheFirstIsOpen()
        {
            string file = NewPicture();
            var id = Library.ObjectIdPathMapper.GetObjectId(new MediaPath(new Uri(file)));
            var provider = (IGlobalStreamThumbnailProvider)Ellemex.Framework.MediaLibrary.SmmComponents.GlobalThumbnailProvider;
            var query = new ThumbnailQuery(id, File.GetLastWriteTimeUtc(file), ThumbnailSize.Large, GmdsUpdate.Immediate, ThumbnailExtraction.None);
            // The first stream is held open by the using block while a second one is opened and
            // decoded.
            using (provider.GetThumbnailStream(query))
                Assert.Equal(new Size(320, 240), SizeOf(provider.GetThumbnailStream(query)));
            File.Delete(file);
        }

        // After an upgrade moved thumbnails in, the stored ones (and only the sizes that are
        // stored) are stamped with the source's time.
        [Fact]
        public void ThumbnailsUpdatedFromOutsideStampsTheStoredSizes()
        {
            string file = NewPicture();
            var id = Library.ObjectIdPathMapper.GetObjectId(new MediaPath(new Uri(file)));
            var provider = Ellemex.Framework.MediaLibrary.SmmComponents.GlobalThumbnailProvider;
            // Asking for the large thumbnail first ensures one is stored, and its local path is
            // kept to check its file time.
            var thumbnail = provider.GetThumbnail(id, ThumbnailSize.Large, File.GetLastWriteTimeUtc(file), GmdsUpdate.Immediate, ThumbnailExtraction.None).FindUri().LocalPath;
            // Time differs from the new picture's time, so the stamp checked below can only come
            // from this call.
            Assert.True(provider.ThumbnailsUpdatedFromOutside(id, Time));
            Assert.Equal(Time, File.GetLastWriteTimeUtc(thumbnail));
            File.Delete(file);
        }
    }
}
