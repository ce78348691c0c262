// Stand-in for the native NMDataServices component's COM interop: an event queue's subscription to the
// namespace "usb://". From a thread of its own, after SubscribeEvents has returned, each device present
// when it was taken is pushed as attached, then as ready, until Unsubscribe.
using System.Collections.Generic;
using System.Threading;
using NMCoFoundationLib;

namespace NMDataServicesLib
{
    internal class NMDSMassStorageSubscription : INMCFEventSubscription
    {
        private volatile bool unsubscribed;

        internal NMDSMassStorageSubscription(INMCFEventQueue queue, IEnumerable<NMDSMassStorageDevice> devices)
        {
            new Thread(() =>
            {
                foreach (var device in devices)
                {
                    foreach (int eventType in new[] { NMDSMassStorageEvent.Attach, NMDSMassStorageEvent.Ready })
                    {
                        if (!unsubscribed)
                            queue.PushEvent(new NMDSMassStorageEvent(eventType, device));
                    }
                }
            }) { IsBackground = true, Name = "NMDSMassStorageSubscription" }.Start();
        }

        public void Unsubscribe()
        {
            unsubscribed = true;
        }
    }
}
