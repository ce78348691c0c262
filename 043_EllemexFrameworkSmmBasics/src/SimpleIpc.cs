using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using Ellemex.Framework.SmmContracts;
using Ellemex.Framework.Toolkit;

namespace Ellemex.Framework.SmmBasics
{
    /// <summary>
    /// Broadcasts short notices to every endpoint of the same channel on this machine, in this
    /// process or another one. A channel is an append-only file in the temp folder: Broadcast
    /// appends a record (sender id, message) under a file lock, and each endpoint reads the
    /// records appended after it was created, every <see cref="PollMilliseconds"/>, and raises
    /// MessageReceived for each of them, its own broadcasts included. It also serves the senders
    /// that only broadcast (ISimpleBroadcast).
    /// </summary>
    public sealed class SimpleIpc : ISimpleIpc, ISimpleBroadcast
    {
        public static readonly Guid SharedDataStoreChannelId = new Guid("5B0D3F0E-6A57-4C3B-9D0E-2B6E1D8C4A71");

        private const int PollMilliseconds = 100;
        private const int RecordSize = 8;
        private static int lastEndpoint;

        private readonly Guid channelId;
        private readonly string channelFile;
        private readonly FileStream readStream;
        private readonly Timer pollTimer;
        private readonly object readSync = new object();
        private long readPosition;
        private bool isDisposed;

        /// <param name="channelId">Endpoints with the same channel id hear each other.</param>
        /// <param name="applicationId">The application the endpoint belongs to (-111 for the shared data store).</param>
        public SimpleIpc(Guid channelId, int applicationId)
        {
            this.channelId = channelId;
            SenderId = unchecked((Process.GetCurrentProcess().Id << 12) + Interlocked.Increment(ref lastEndpoint));

            string directory = Path.Combine(Path.GetTempPath(), "Ellemex.SimpleIpc");
            Directory.CreateDirectory(directory);
            channelFile = Path.Combine(directory, channelId.ToString("N") + ".ipc");
            readStream = Open();
            readPosition = readStream.Length - readStream.Length % RecordSize;
            pollTimer = new Timer(state => Poll(), null, PollMilliseconds, PollMilliseconds);
        }

        public event IpcMessageReceivedEventHandler MessageReceived;

        public int SenderId { get; private set; }

        public string ChannelName
        {
            get { return channelId.ToString(); }
        }

        public void Broadcast(SimpleIpcMessage message)
        {
            using (var stream = Open())
            {
                // The lock keeps records of concurrent senders whole; it is retried while another
                // endpoint holds it.
                for (int attempt = 0; ; attempt++)
                {
                    try
                    {
                        stream.Lock(0, long.MaxValue);
                        break;
                    }
                    catch (IOException)
                    {
                        if (attempt == 100)
                        {
                            throw;
                        }
                        Thread.Sleep(5);
                    }
                }
                try
                {
                    stream.Seek(0, SeekOrigin.End);
                    var writer = new BinaryWriter(stream);
                    writer.Write(SenderId);
                    writer.Write((int)message);
                    writer.Flush();
                }
                finally
                {
                    stream.Unlock(0, long.MaxValue);
                }
            }
        }

        public void Dispose()
        {
            lock (readSync)
            {
                isDisposed = true;
                pollTimer.Dispose();
                readStream.Dispose();
            }
        }

        private FileStream Open()
        {
            return new FileStream(channelFile, FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.ReadWrite | FileShare.Delete);
        }

        private void Poll()
        {
            // Timer callbacks may overlap; only one reads at a time, and none after Dispose.
            if (!Monitor.TryEnter(readSync))
            {
                return;
            }
            try
            {
                if (isDisposed)
                {
                    return;
                }
                long end = readStream.Length - readStream.Length % RecordSize;
                var reader = new BinaryReader(readStream);
                while (readPosition < end)
                {
                    readStream.Seek(readPosition, SeekOrigin.Begin);
                    var args = new SimpleIpcEventArgs(reader.ReadInt32(), (SimpleIpcMessage)reader.ReadInt32(), channelId);
                    readPosition += RecordSize;
                    var handler = MessageReceived;
                    if (handler != null)
                    {
                        handler(this, args);
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Error(ex.ToString());
            }
            finally
            {
                Monitor.Exit(readSync);
            }
        }

        private sealed class SimpleIpcEventArgs : ISimpleIpcEventArgs
        {
            public SimpleIpcEventArgs(int senderId, SimpleIpcMessage message, Guid channelId)
            {
                SenderId = senderId;
                Message = message;
                ChannelId = channelId;
            }

            public int SenderId { get; private set; }

            public SimpleIpcMessage Message { get; private set; }

            public Guid ChannelId { get; private set; }
        }
    }
}
