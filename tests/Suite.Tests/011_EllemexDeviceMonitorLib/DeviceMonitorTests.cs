/*
 * Pushes file events straight into the first device monitor's queue and checks the batch that
 * DeviceFileMonitor raises on a dispatcher thread of its own.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Threading;
using DeviceConnectorLib;
using Ellemex.DeviceMonitorLib;
using NMCoFoundationLib;
using Xunit;

namespace Suite.Tests.P011
{
    public class DeviceMonitorTests
    {
        // A device event as the connector pushes it: its data as named parameters.
        class DeviceEvent : INMCFGenericEvent
        {
            readonly Dictionary<string, object> p = new Dictionary<string, object>();
            public DeviceEvent(NMDevS_EVENT_TYPE type, string uri, string path)
            {
                p["NMDevS_EventContext_EventType"] = (int)type;
                p["NMDevS_EventContext_Uri"] = uri;
                p["NMDevS_EventContext_SerialNumber"] = "SN1";
                p["NMDevS_EventContext_Path"] = path;
            }
            public object GetParameter(string name) { object v; return p.TryGetValue(name, out v) ? v : null; }
        }

        static List<T> Take<T>(BlockingCollection<T> from, int count)
        {
            var got = new List<T>();
            T item;
            while (got.Count < count && from.TryTake(out item, 5000)) got.Add(item);
            return got;
        }

        [Fact]
        public void FileChangesAreMergedPerPathAfterIdle()
        {
            Dispatcher dispatcher = null;
            var ready = new ManualResetEventSlim();
            // DeviceFileMonitor is given a running Dispatcher, which runs on a background thread;
            // waiting on ready makes sure dispatcher is set before it is used.
            new Thread(() => { dispatcher = Dispatcher.CurrentDispatcher; ready.Set(); Dispatcher.Run(); }) { IsBackground = true }.Start();
            ready.Wait();
            var batches = new BlockingCollection<DeviceFileMonitorEventArgs>();
            new DeviceFileMonitor(dispatcher).FileChanged += (s, e) => batches.Add(e);

            DeviceWatcher.Instance.StartMonitor();
            var monitors = (List<DeviceMonitor>)typeof(DeviceWatcher)
                .GetField("deviceMonitors", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(DeviceWatcher.Instance);
            // The events go into whichever monitor StartMonitor created first.
            INMCFEventQueue queue = monitors[0];
            foreach (var path in new[] { "file:///media/a.jpg", "file:///media/a.jpg", "file:///media/b.tmp" })
                queue.PushEvent(new DeviceEvent(NMDevS_EVENT_TYPE.NMDevS_ET_FILE_CREATE, "as://SN1/", path));
            queue.PushEvent(new DeviceEvent(NMDevS_EVENT_TYPE.NMDevS_ET_FILE_DELETE, "as://SN1/", "file:///media/c.jpg"));

            // Sorting by path makes the check independent of the order within the batch; the one
            // batch must hold a.jpg once, though it was created twice, and c.jpg, while b.tmp is
            // left out.
            var batch = Take(batches, 1).Single().DeviceFileChangedEventArgs.OrderBy(e => e.FilePath).ToList();
            Assert.Equal(new[] { "file:///media/a.jpg", "file:///media/c.jpg" }, batch.Select(e => e.FilePath));
            Assert.Equal(new List<NMDevS_EVENT_TYPE> { NMDevS_EVENT_TYPE.NMDevS_ET_FILE_CREATE, NMDevS_EVENT_TYPE.NMDevS_ET_FILE_DELETE }, batch.Select(e => e.FileState));
            Assert.All(batch, e => Assert.False(string.IsNullOrEmpty(e.DriveName)));
            DeviceWatcher.Instance.StopMonitor();
            // Shutting the dispatcher down ends its Dispatcher.Run and so its thread.
            dispatcher.InvokeShutdown();
        }
    }
}
