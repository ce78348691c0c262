/*
 * Checks the device manager against pushed device events and a per-user data folder kept in a
 * temporary place: connection changes reach DeviceChanged listeners, profile queries answer
 * without a device database, and a suggestion profile written by Export reads back through Import.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using DeviceConnectorLib;
using Ellemex.DeviceManagerLibrary;
using Ellemex.DeviceMonitorLib;
using Ellemex.Framework.SmmContracts.MediaLibrary;
using MetadataProvider = Ellemex.Framework.MediaLibrary.MetadataProvider;
using Ellemex.MediaLibrary;
using NMCoFoundationLib;
using Xunit;

namespace Suite.Tests.P010
{
    public class DeviceManagerTests
    {
        // A device event as the connector pushes it: its data as named parameters.
        class DeviceEvent : INMCFGenericEvent
        {
            readonly Dictionary<string, object> p = new Dictionary<string, object>();
            public DeviceEvent(NMDevS_EVENT_TYPE type, string uri)
            {
                // The event type is stored as its int value; GetParameter answers null for every
                // name not set here.
                p["NMDevS_EventContext_EventType"] = (int)type;
                p["NMDevS_EventContext_Uri"] = uri;
            }
            public object GetParameter(string name) { object v; return p.TryGetValue(name, out v) ? v : null; }
        }

        class MediaItem : IUIMediaItem
        {
            public Uri Uri { get; set; }
            public int Width { get; set; }
            public int Height { get; set; }
        }

        // The device database and unknown-device profiles live under the per-user data folder: a temporary one here.
        static void WithTempHome(Action action)
        {
            string home = Path.Combine(Path.GetTempPath(), "p010-" + Guid.NewGuid().ToString("N"));
            // Both XDG_DATA_HOME and LOCALAPPDATA are set, whichever one the per-user folder
            // lookup reads; the old values are restored in finally, where a null value removes the
            // variable again.
            string oldXdg = Environment.GetEnvironmentVariable("XDG_DATA_HOME"), oldLocal = Environment.GetEnvironmentVariable("LOCALAPPDATA");
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", home);
            Environment.SetEnvironmentVariable("LOCALAPPDATA", home);
            try { action(); }
            finally
            {
                Environment.SetEnvironmentVariable("XDG_DATA_HOME", oldXdg);
                Environment.SetEnvironmentVariable("LOCALAPPDATA", oldLocal);
                // Deleted only if something created it, since Directory.Delete throws on a missing
                // folder.
                if (Directory.Exists(home)) Directory.Delete(home, true);
            }
        }

        [Fact]
        public void ArrivalAndRemovalReachDeviceChangedListeners()
        {
            // The watcher starts once per process; 011's tests start it too, so it is reset around this test.
            FieldInfo monitorsField = typeof(DeviceWatcher).GetField("deviceMonitors", BindingFlags.NonPublic | BindingFlags.Instance);
            // Stopping the watcher and clearing its private monitor list means the monitors read
            // below are the ones created after ExecuteMonitor.
            DeviceWatcher.Instance.StopMonitor();
            monitorsField.SetValue(DeviceWatcher.Instance, null);
            WithTempHome(() =>
            {
                var seen = new BlockingCollection<Tuple<NMDevS_EVENT_TYPE, bool>>();
                var manager = DeviceManager.Instance;
                var device = new Uri("usb://SN10/");
                // Each event records its state together with whether the device is in
                // ConnectedDevices when the listener runs: true after ATTACH, false after
                // FINALIZE.
                manager.DeviceChanged += (s, e) => seen.Add(Tuple.Create(e.DeviceState, manager.ConnectedDevices.Any(d => d.DeviceUri == device)));
                manager.ExecuteMonitor();
                List<DeviceMonitor> monitors = null;
                // Polls up to 100 times with a 50 ms sleep after each look, about 5 seconds, until
                // the list holds at least 10 monitors; if it never does, Single below fails.
                for (int i = 0; i < 100 && (monitors == null || monitors.Count < 10); i++, Thread.Sleep(50))
                    monitors = (List<DeviceMonitor>)monitorsField.GetValue(DeviceWatcher.Instance);
                // Exactly one monitor must have the "usb" schema; the attach and finalize events
                // are pushed into its queue.
                INMCFEventQueue usb = monitors.Single(m => m.DeviceSchema == "usb");

                usb.PushEvent(new DeviceEvent(NMDevS_EVENT_TYPE.NMDevS_ET_ATTACH, device.AbsoluteUri));
                Tuple<NMDevS_EVENT_TYPE, bool> arrival, removal;
                // Each take waits at most 5 seconds, so a missing event fails the test instead of
                // blocking it.
                Assert.True(seen.TryTake(out arrival, 5000));
                usb.PushEvent(new DeviceEvent(NMDevS_EVENT_TYPE.NMDevS_ET_FINALIZE, device.AbsoluteUri));
                Assert.True(seen.TryTake(out removal, 5000));

                Assert.Equal(Tuple.Create(NMDevS_EVENT_TYPE.NMDevS_ET_ATTACH, true), arrival);
                Assert.Equal(Tuple.Create(NMDevS_EVENT_TYPE.NMDevS_ET_FINALIZE, false), removal);
            });
            // Stopped and cleared again so the next test that starts the watcher gets its monitors
            // anew.
            DeviceWatcher.Instance.StopMonitor();
            monitorsField.SetValue(DeviceWatcher.Instance, null);
        }

        // A device with no saved profile, and no device database here: the profile queries answer
        // with an empty profile, and unloading the database (as DeviceManager.Dispose does) passes.
        [Fact]
        public void ProfileQueriesAnswerWithoutADeviceDatabase()
        {
            WithTempHome(() =>
            {
                var device = new MoveitDeviceItem(new Uri("usb://SN12/"), false);
                Assert.Null(DeviceDBHelper.QueryProfile(device, MediaKind.Video).TranscoderProfile);
                Assert.Null(DeviceDBHelper.QueryProfile(device, "7", MediaKind.Music).TranscoderProfile);
                Assert.Null(DeviceDBHelper.QueryUnknownDeviceProfile(device, MediaKind.Picture).TranscoderProfile);
                DeviceDBAdapter.Instance.UnloadDB();
            });
        }

        [Fact]
        public void SuggestionProfileExportsAndImportsBack()
        {
            WithTempHome(() =>
            {
                string file = Path.GetTempFileName();
                try
                {
                    var device = new MoveitDeviceItem(new Uri("usb://SN11/"), false);
                    // Registering the device id makes SuggestionProfileExists true; the profile
                    // exported below is marked IsSuggestion as well.
                    UnknownDeviceProfile.AddSuggestionProfile(device.DeviceId);
                    Assert.True(UnknownDeviceHelper.SuggestionProfileExists(device.DeviceId));
                    var item = new MediaItem { Uri = new Uri("usb://SN11/Video/clip.mp4"), Width = 320, Height = 240 };
                    // The profile is built from the device, the 320 by 240 item and a metadata
                    // provider over the empty temp file, and exported as a suggestion.
                    new UnknownDeviceProfile(device, item, MetadataProvider.Create(new Uri(file))) { IsSuggestion = true }.Export();

                    var read = new UnknownDeviceProfile(device) { IsSuggestion = true };
                    read.Import();
                    // A new profile built from the device alone gets back width, height and the
                    // item's absolute URI as BestPath, so all three values went through Export and
                    // Import.
                    Assert.Equal(new object[] { 320, 240, item.Uri.AbsoluteUri }, new object[] { read.Width, read.Height, read.BestPath });
                }
                finally { File.Delete(file); }
            });
        }
    }
}
