/*
 * Checks that a NotificationCenter delivers a posted notification, with its sender and data, only
 * to observers still subscribed to its name. Delivery is queued on the current thread's
 * dispatcher, so the test pumps the dispatcher before reading the collected records.
 */
using System;
using System.Collections.Generic;
using System.Windows.Threading;
using MITETOR.Utils.Client.NotificationCenter;
using MITETOR.Utils.Client.NotificationCenter.Interfaces;
using Xunit;

namespace Suite.Tests.P049
{
    public class NotificationCenterTests
    {
        /// <summary>
        /// Plays both sides of a notification: its observer id doubles as its notifier id, which
        /// the callback writes into its record.
        /// </summary>
        class Party : IObserver, INotifier
        {
            public Party(string id) { ObserverId = id; }
            public INotificationCenter NotificationCenter { get { return null; } }
            public string ObserverId { get; private set; }
            public string NotifierId { get { return ObserverId; } }
        }

        [Fact]
        public void PostReachesSubscriberButNotOneThatStopped()
        {
            var center = new NotificationCenter();
            Party stays = new Party("stays"), leaves = new Party("leaves"), poster = new Party("poster");
            var got = new List<string>();
            center.Observe(stays, "Ping", null, (name, sender, data) => got.Add(name + ":" + sender.NotifierId + ":" + data["v"]));
            center.Observe(leaves, "Ping", null, (name, sender, data) => got.Add("leaves"));
            center.StopObserving(leaves, "Ping", null);

            center.Post(poster, "Ping", new Dictionary<string, object> { { "v", 7 } }, true);
            // Callbacks run on this thread's dispatcher: pump it until a lower-priority item runs.
            var frame = new DispatcherFrame();
            Dispatcher.CurrentDispatcher.BeginInvoke(DispatcherPriority.Background, new Action(() => frame.Continue = false));
            Dispatcher.PushFrame(frame);

            // The record holds the name, the poster's id and the data value, and there is nothing
            // from the observer that stopped.
            Assert.Equal(new[] { "Ping:poster:7" }, got);
            // Keeps the poster reachable until the assertions are done.
            GC.KeepAlive(poster);
        }
    }
}
