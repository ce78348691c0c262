using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Ellemex.Framework.SmmContracts;

namespace Ellemex.Framework.GlobalThumbnailProvider
{
    /// <summary>
    /// Passes broadcasts on to another channel, each message at most once per interval: the
    /// first message of a burst starts the interval, and every distinct message sent during it
    /// goes out once when it ends.
    /// </summary>
    internal class CompressingSimpleIpc : ISimpleBroadcast
    {
        private readonly ISimpleBroadcast ipc;
        private readonly int intervalMilliseconds;
        private readonly object locker = new object();
        private readonly HashSet<SimpleIpcMessage> pending = new HashSet<SimpleIpcMessage>();
        private readonly Timer timer;

        public CompressingSimpleIpc(ISimpleBroadcast ipc, int intervalMilliseconds)
        {
            if (ipc == null)
            {
                throw new ArgumentNullException("ipc");
            }
            this.ipc = ipc;
            this.intervalMilliseconds = intervalMilliseconds;
            timer = new Timer(Flush);
        }

        public void Broadcast(SimpleIpcMessage message)
        {
            lock (locker)
            {
                if (pending.Add(message) && pending.Count == 1)
                {
                    timer.Change(intervalMilliseconds, Timeout.Infinite);
                }
            }
        }

        private void Flush(object state)
        {
            SimpleIpcMessage[] messages;
            lock (locker)
            {
                messages = pending.ToArray();
                pending.Clear();
            }
            foreach (SimpleIpcMessage message in messages)
            {
                ipc.Broadcast(message);
            }
        }
    }
}
