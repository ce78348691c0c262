/*
 * Exercises GlobalMetadataStoreCore against a database in a fresh temporary folder and a fake IPC
 * channel that records broadcasts. xUnit makes a new instance per test, so each test gets its own
 * store; Dispose closes it and then deletes the folder. StoreTitle writes a Title with a fixed
 * file time. The tests read values back, follow the change-index feed, check matching on file time
 * and keep configuration pairs.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Ellemex.Framework.GlobalMetadataStore;
using Ellemex.Framework.SmmBasics;
using Ellemex.Framework.SmmContracts;
using Xunit;

namespace Suite.Tests.P038
{
    public class GlobalMetadataStoreTests : IDisposable
    {
        /// <summary>
        /// Records every broadcast and ignores subscriptions to MessageReceived, so nothing is ever
        /// delivered back to the store.
        /// </summary>
        private class Ipc : ISimpleIpc
        {
            public readonly List<SimpleIpcMessage> Sent = new List<SimpleIpcMessage>();
            public void Broadcast(SimpleIpcMessage message) { Sent.Add(message); }
            public event IpcMessageReceivedEventHandler MessageReceived { add { } remove { } }
            public int SenderId { get { return 1; } }
            public string ChannelName { get { return "test"; } }
            public void Dispose() { }
        }

        private static readonly IPropertyKey Title = PropertyKeyFactory.Create(PredefinedPropertyKey.Title);
        private static readonly DateTime FileTime = new DateTime(2020, 1, 2, 3, 4, 5, DateTimeKind.Utc);
        private readonly string dir = Path.Combine(Path.GetTempPath(), "p038-" + Guid.NewGuid().ToString("N"));
        private readonly Ipc ipc = new Ipc();
        private readonly GlobalMetadataStoreCore store;

        public GlobalMetadataStoreTests()
        {
            store = new GlobalMetadataStoreCore(Path.Combine(dir, "smm_gmds.db"), ipc);
        }

        public void Dispose()
        {
            // The store is disposed first so its database file is released before the folder is
            // removed.
            store.Dispose();
            Directory.Delete(dir, true);
        }

        private void StoreTitle(MediaObjectId id, string title)
        {
            var md = store.CreateEmptyObjectMetadata();
            md.GeneralMetadata.SetString(Title, title);
            // Later reads must pass this same modification time to get the stored values back.
            md.ExtractionInfo.FileModificationTime = FileTime;
            store.Store(id, md);
        }

        [Fact]
        public void StoresReadsBackAndFeedsChanges()
        {
            var a = new MediaObjectId(7, "a.jpg");
            var b = new MediaObjectId(7, "b.jpg");
            long start = store.LastChangeIndex;
            var events = new List<IMetadataChangedEventArgs>();
            store.MetadataChanged += (s, e) => events.Add(e);

            StoreTitle(a, "first");
            StoreTitle(b, "second");
            StoreTitle(a, "first again");

            Assert.Equal("first again", store.GetMetadata(a, FileTime, new[] { Title }).GeneralMetadata.GetString(Title));
            Assert.Equal("second", store.GetMetadata(b, FileTime, new[] { Title }).GeneralMetadata.GetString(Title));
            // Three stores touched two ids, yet each id appears only once, ordered by its last
            // change: a was stored again after b.
            Assert.Equal(new[] { b, a }, store.GetChangedObjectIds(start, store.LastChangeIndex));
            // events[2] belongs to the third store, whose index range covers only a.
            Assert.Equal(new[] { a }, store.GetChangedObjectIds(events[2].ChangeMetadataIndexStart, events[2].ChangeMetadataIndexEnd));
            Assert.Contains(SimpleIpcMessage.GlobalMetadataChanged, ipc.Sent);
        }

        [Fact]
        public void MissingEntryIsNullAndChangedFileTimeDropsTheStoredValues()
        {
            Assert.Null(store.GetMetadata(new MediaObjectId(7, "none.jpg"), FileTime, new[] { Title }));

            var a = new MediaObjectId(7, "a.jpg");
            StoreTitle(a, "first");
            // A file time one hour later still returns an entry, but one without its Title, so the
            // stale value is not served.
            var md = store.GetMetadata(a, FileTime.AddHours(1), new[] { Title });
            Assert.False(md.GeneralMetadata.HasProperty(Title));
        }

        [Fact]
        public void ConfigurationIsKept()
        {
            Assert.Null(store.GetConfiguration("k"));
            store.SetConfiguration("k", "v1");
            // The second set replaces the first value instead of adding another one.
            store.SetConfiguration("k", "v2");
            Assert.Equal("v2", store.GetConfiguration("k"));
        }
    }
}
